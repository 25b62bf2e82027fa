/*
 * Keeps a typed input line and a bounded history of messages, and draws both with the
 * immediate-mode GUI. Each frame, Update reads this frame's typed characters into mCurrentMsg, and
 * Enter moves that line into mMessageBuffer through sendMessage. The static Write also calls
 * sendMessage, through Instance, so it needs a console whose Awake has already run. OnGUI reads
 * the same two fields and mCursorTime every GUI pass and draws them as uppercase text at the
 * bottom of the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class Console : MonoBehaviour
{
    /// <summary>
    /// Set by the first console's Awake; Write dereferences it, so calling Write while it is still
    /// null throws NullReferenceException.
    /// </summary>
    public static Console Instance { get; private set; }

    /// <summary>
    /// Stays false until Start; while false, Update discards the pending line each frame and OnGUI
    /// draws nothing.
    /// </summary>
    private bool mEnabled = false;

    /// <summary>
    /// sendMessage trims the history to this many entries, dropping the oldest first.
    /// </summary>
    private const int mBufferLimit = 20;
    /// <summary>
    /// OnGUI uses this as the height, in lines, of the history area drawn above the input line.
    /// </summary>
    private const int mInGameLimit = 20;
    /// <summary>
    /// Typed characters past this length are dropped, but backspace and Enter still work.
    /// </summary>
    private const int mCharLimit = 128;

    private List<string> mMessageBuffer = new List<string>();
    private string mCurrentMsg = string.Empty;
    /// <summary>
    /// Seconds since the last typed input; OnGUI derives the cursor blink from its fractional part.
    /// </summary>
    private float mCursorTime;

    private GUIStyle mStyle = new GUIStyle();
    private GUIStyle mMouseOver = new GUIStyle();

    public static void Write(string msg)
    {
        Instance.sendMessage(msg);
    }

    void Awake()
    {
        // A second console logs and returns without taking Instance, but its own Update and OnGUI
        // still run on its separate buffers.
        if (Instance != null)
        {                        
            Debug.Log("ERROR: Cannot have more than one console in the scene!!!");
            return;
        }

        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        mEnabled = true;

        // init style objects
        mStyle.font = Resources.Load("helvetica") as Font;
        // Font size follows screen height, so a 600-pixel-high screen gives size 20; OnGUI also
        // uses this size as the line height.
        mStyle.fontSize = Screen.height / 30;
        mStyle.wordWrap = true;
        mStyle.normal.textColor = Color.black;

        mMouseOver.font = Resources.Load("helvetica") as Font;
        mMouseOver.fontSize = Screen.height / 30;
        mMouseOver.normal.textColor = Color.white;
        mMouseOver.normal.background = Resources.Load("quit_text_bg") as Texture2D;
    }

    // Update is called once per frame
    void Update()
    {
        mCursorTime += Time.deltaTime;

        if (mEnabled)
        {
            // The string holds every character typed since the last frame, handled in order, so
            // "ab" followed by a backspace in one frame leaves "a".
            string inputString = Input.inputString;

            if (inputString.Length > 0)
                mCursorTime = 0; // typing restarts the cursor blink

            for (int i = 0; i < inputString.Length; ++i)
            {                
                char c = inputString[i];

                if (c == "\b"[0])
                {
                    if (mCurrentMsg.Length > 0)
                        mCurrentMsg = mCurrentMsg.Substring(0, mCurrentMsg.Length - 1);
                }

                // if carriage return (aka ENTER) or new line, then flush this buffer only if you didn't leave it empty
                else if (c == "\r"[0] || c == "\n"[0])
                {
                    // Enter on an empty line adds nothing to the history; otherwise the line is
                    // stored as typed and then cleared.
                    if (mCurrentMsg != string.Empty)
                    {
                        if(mCurrentMsg[0] == '/')
                            sendMessage(mCurrentMsg);
                        else
                            sendMessage(mCurrentMsg);
                        mCurrentMsg = string.Empty;
                    }
                }

                // put new character into current message buffer
                else
                {
                    // A space is rejected only while the line is empty, so typing "  hi" stores
                    // "hi" but inner spaces are kept.
                    bool notSpace = !(mCurrentMsg == string.Empty && c == ' ');
                    if (notSpace && mCurrentMsg.Length < mCharLimit)
                        mCurrentMsg += c;
                }
            }
        }
        else
        {
            mCurrentMsg = string.Empty;
        }
    }

    /// <summary>
    /// Appends first and then trims from the front, so with a limit of 20 the 21st message removes
    /// the first.
    /// </summary>
    private void sendMessage(string msg)
    {
        mMessageBuffer.Add(msg);
        while (mMessageBuffer.Count > mBufferLimit)
            mMessageBuffer.RemoveAt(0);
    }

    void OnGUI()
    {
        // One text line is the full screen width and fontSize pixels tall.
        Vector2 lineSize = new Vector2(Screen.width, mStyle.fontSize);

        // render the text input area    
        if (mEnabled)
        {
            // render current msg
            mStyle.normal.textColor = Color.black;

            // The input line occupies the bottom line-height of the screen.
            Rect inputRect = new Rect(0, Screen.height - lineSize.y, lineSize.x, lineSize.y);
            mStyle.alignment = TextAnchor.LowerLeft;
            mStyle.clipping = TextClipping.Clip;
            // The underscore shows in the first half of each second since the last keystroke: at
            // 2.3 s, 0.3 < 0.5 gives "_", and at 2.7 s the other character is shown.
            string cursor = ((mCursorTime % 1) < 0.5f) ? "_" : ((char)160).ToString();
            GUI.Label(new Rect(0, inputRect.y, lineSize.x, lineSize.y), mCurrentMsg.ToUpper() + cursor, mStyle);

            // mStyle is shared by both labels, so its alignment and clipping are put back after
            // each draw.
            mStyle.clipping = TextClipping.Overflow;
            mStyle.alignment = TextAnchor.UpperLeft;

            // prepare all messages to be rendered
            string textBuffer = string.Empty;
            // Inside this branch mEnabled is true, so the whole history (at most mBufferLimit
            // lines) is joined.
            int count = mEnabled ? mMessageBuffer.Count : Mathf.Min(mInGameLimit, mMessageBuffer.Count);
            int start = mEnabled ? 0 : Mathf.Max(mMessageBuffer.Count - mInGameLimit, 0);

            for (int i = start; i < start + count; ++i)
            {
                if (i != start) textBuffer += "\n";
                textBuffer += mMessageBuffer[i];
            }

            mStyle.alignment = TextAnchor.LowerLeft;
            mStyle.clipping = TextClipping.Clip;
            // The history box sits directly above the input line: its top is at Screen.height
            // minus 21 line heights and it is 20 lines tall. Lower-left alignment with clipping
            // keeps the newest lines next to the input and cuts off anything that overflows the
            // top.
            GUI.Label(new Rect(0, Screen.height - lineSize.y * (mInGameLimit + 1), lineSize.x, lineSize.y * mInGameLimit), textBuffer.ToUpper(), mStyle);

            mStyle.clipping = TextClipping.Overflow;
            mStyle.alignment = TextAnchor.UpperLeft;
        }
    }
}
