/*
 * Builds the text label for one node of the visual script, showing either the node's output value
 * or one of its inputs. ShowOutput and ShowInput build a candidate DisplayText. When it differs
 * from the current target, they store it as the target and restart a 0.2 second timer. Display
 * counts that timer down by Time.deltaTime and copies the target into the shown text only when it
 * reaches zero, so rapid changes settle before the label updates. Text renders the shown copy.
 */
using UnityEngine;
using System;

using System.Globalization;

public class NodeModel : MonoBehaviour
{
	private class DisplayText
	{
		public Script.Node node = null;
		public NodeModel model = null;
		public string name = string.Empty;
		public string type = string.Empty;
		
		public string Value
		{
			get { 
				string value = node == null ? string.Empty : node.HasValue ? node.Value.ToString() : string.Empty;
				// The value is hidden whenever the owning model's output dragger reports a false
				// State, even if the node has a value.
				if(model != null && !model.Output.State)
				{
					return string.Empty;
				}

				return value == "null" ? string.Empty : value;
			}
		}

		string Shrink(string input)
		{
			return "<size=" + 32 + ">" + input + "</size>";
		}
		
		string ToOneDecimalPlace(string val)
		{
			float value = float.Parse(val, CultureInfo.InvariantCulture);
			// Values with a fractional part get one decimal; 2.46 shows as 2.5 and -2.46 as
			// -2.5, while 3 uses the plain form.
			if(value != (int)value)
			{
				return value.ToString("0.0", CultureInfo.InvariantCulture);
			}
			return value.ToString(CultureInfo.InvariantCulture);
		}
		
		public override string ToString()
		{
			string valstr = Value;
			
			// The suffix and the one character before it are cut from the end, so "Cube
			// (UnityEngine.Transform)" becomes "Cube".
			string trailing = "(UnityEngine.Transform)";
			bool isObject = valstr.Contains(trailing);
			if(isObject)
			{
				valstr = valstr.Substring(0, valstr.Length - (trailing.Length + 1));
			}
			
			// Any other text with a parenthesis is read as a vector such as (1.24, 3.4, 5.0). Here
			// x lies between the bracket and the first comma, y lies between the first comma plus
			// a space and the last comma, and z lies between the last comma plus a space and the
			// closing bracket. This gives 1.2, 3.4 and 5, each on its own small line.
			if(!isObject && valstr.Contains("("))
			{
				string x = valstr.Substring(1, valstr.IndexOf(',') - 1);
				string y = valstr.Substring(valstr.IndexOf(',') + 2, valstr.LastIndexOf(',') - (valstr.IndexOf(',') + 2));
				string z = valstr.Substring(valstr.LastIndexOf(',') + 2, valstr.IndexOf(')') - (valstr.LastIndexOf(',') + 2));
				
				x = ToOneDecimalPlace(x);
				y = ToOneDecimalPlace(y);
				z = ToOneDecimalPlace(z);
				
				valstr = Shrink(x) + "\n" + Shrink(y) + "\n" + Shrink(z);
			}
			else
			{
				if(!isObject && valstr.Contains("."))
				{
					valstr = ToOneDecimalPlace(valstr);
				}
				valstr = "\n" + Shrink(valstr) + "\n";
			}
			return (name + "\n" + valstr + "\n" + Shrink("<i>" + type + "</i>")).ToUpper();
		}

		public void CopyFrom(DisplayText other)
		{
			name = other.name;
			type = other.type;
			node = other.node;
			model = other.model;
		}

		public bool IsNotEqualTo(DisplayText other)
		{
			return name != other.name || type != other.type || Value != other.Value;
		}
	}

	NodeContext context;
	public NodeContext Context
	{
		get { return context; }
		set { context = value; }
	}

	string nodeType = string.Empty;
	string nodeName = string.Empty;
	public string Name
	{
		get { return nodeName; }
		set { nodeName = value; }
	}

	public NodeImpl nodeImpl = null;

	Transform[] inputs = new Transform[0];
	public Transform[] Inputs
	{
		get { return inputs; }
		set { inputs = value; }
	}
	Transform[] outputs = new Transform[0];
	public Transform[] Outputs
	{
		get { return outputs; }
		set { outputs = value; }
	}

	public NodeImpl ImplNode
	{
		get { return nodeImpl; }
		set { nodeImpl = value; }
	}
	
	public DraggerModel Output { get; set; }
	public DropperModel[] Input { get; set; }

	DisplayText targetText = new DisplayText();
	DisplayText displayText = new DisplayText();
	public string Text 
	{
		get { return displayText.ToString(); }
	}

	float changeTimer = 0.0f;
	float changeTime = 0.2f;

	void Start()
	{
		nodeType = Output.Type;

		ShowOutput();
		
		changeTimer = 0f;
	}

	public int noOutputs = 0;
	public int noInputs = 0;

	public void Display()
	{
		// Copying waits until the timer has fully run down, and the clamp below keeps it from
		// going past zero, so this exact comparison holds.
		if(changeTimer == 0f)
		{
			displayText.CopyFrom(targetText);
		}
		changeTimer -= Time.deltaTime;
		changeTimer = Mathf.Clamp(changeTimer, 0f, changeTime);
		
		if(Inputs != null)
		{
			noInputs = Inputs.Length;
		}
		if(Outputs != null)
		{
			noOutputs = Outputs.Length;
		}
	}

	public void ShowOutput()
	{
		DisplayText text = new DisplayText();
		text.name = nodeName;
		text.type = nodeType;
		text.node = ImplNode.Node;
		text.model = this;

		// Only a real change resets the timer, so repeating an unchanged request every frame lets
		// the pending update go through.
		if(text.IsNotEqualTo(targetText))
		{
			changeTimer = changeTime;
			targetText.CopyFrom(text);
		}
	}

	public void ShowInput(string name, int index, string type)
	{
		DisplayText text = new DisplayText();
		text.name = name;
		text.type = type;
		// Shows input index of the implementation's node, with visibility following the Output
		// state of ImplNode.Model rather than this model.
		text.node = ImplNode.Node.InputNodes[index];
		text.model = ImplNode.Model;
		
		if(text.IsNotEqualTo(targetText))
		{
			changeTimer = changeTime;
			targetText.CopyFrom(text);
		}
	}
}
