using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every node screen of the level: runs them each physics step and shows one at a time in
/// the IDE.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	public static ScreenManager Instance { get; private set; }

	/// <summary>
	/// Raised after every screen has run, so owners apply what their programs wrote.
	/// </summary>
	public event System.Action PostExecution;

	List<NodeContext> screens = new List<NodeContext>();
	NodeContext active;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The screen wakes without a parent, so its owner is set as MainObject here. It starts hidden.
	/// </summary>
	public static NodeContext CreateScreen(Transform owner, string program, NodeImpl[] functions)
	{
		GameObject screen = Instantiate(Resources.Load("NodeScreen"), owner.position, owner.rotation) as GameObject;
		screen.transform.parent = owner;

		NodeContext context = screen.GetComponent<NodeContext>();
		context.MainObject = owner;
		// Null stands for every function (IDEModel.SetInventory).
		context.Inventory = functions;
		context.Load(program);

		screen.SetActive(false);
		Instance.screens.Add(context);
		return context;
	}

	public void Remove(Transform owner)
	{
		foreach (NodeContext screen in screens.ToArray())
		{
			if (screen != null && screen.MainObject == owner)
			{
				if (screen == active)
				{
					MakeInactive();
				}
				screens.Remove(screen);
				Destroy(screen.gameObject);
			}
		}
	}

	void FixedUpdate()
	{
		// The world stands still while the game is paused.
		if (GameManager.Instance.Paused)
		{
			return;
		}

		// Screens destroyed with their owners are dropped.
		screens.RemoveAll(screen => screen == null);

		// Counted loop, since a run may create objects whose screens join the list.
		for (int i = 0; i < screens.Count; i++)
		{
			screens[i].Run();
		}

		if (PostExecution != null)
		{
			PostExecution();
		}
	}

	public static bool AnyActive()
	{
		return Instance.active != null;
	}

	public static bool IsActive(NodeContext context)
	{
		return context != null && Instance.active == context;
	}

	/// <summary>
	/// Ignored while another screen is open. The open screen sits on the IDE's pivot, so it stays
	/// with the IDE while its owner moves.
	/// </summary>
	public static void MakeActive(NodeContext context)
	{
		if (AnyActive())
		{
			return;
		}
		Instance.active = context;

		Transform screen = context.transform;
		Vector3 scale = (Resources.Load("NodeScreen") as GameObject).transform.localScale;
		screen.gameObject.SetActive(true);
		screen.parent = IDEModel.Instance.Pivot;
		screen.localPosition = Vector3.zero;
		screen.localRotation = Quaternion.identity;
		screen.localScale = scale;

		context.GetComponent<NodeScreen>().Open();
		IDEModel.Instance.CurrentScreen = context;
		MainCamera.Instance.ShowCursor = true;
	}

	/// <summary>
	/// The screen goes back under its owner and hides itself once its close animation ends.
	/// </summary>
	public static void MakeInactive()
	{
		NodeContext context = Instance.active;
		if (context == null)
		{
			return;
		}
		Instance.active = null;

		context.transform.parent = context.MainObject;
		context.GetComponent<NodeScreen>().Close();
		IDEModel.Instance.CurrentScreen = null;
		MainCamera.Instance.ShowCursor = false;
	}
}
