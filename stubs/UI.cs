// Stand-in for Unity's UI (UnityEngine.UI): buttons, texts and images, with no drawing.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		internal List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();

		internal override Component Clone()
		{
			Button copy = (Button)base.Clone();
			copy.onClick = new UnityEvent();
			// Copies runtime listeners too; Unity's Instantiate keeps only persistent ones.
			copy.onClick.listeners.AddRange(onClick.listeners);
			return copy;
		}
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class RawImage : Behaviour
	{
		public Texture texture;
	}
}
