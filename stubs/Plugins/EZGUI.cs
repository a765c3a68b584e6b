// Stand-in for the EZ GUI plugin's controls (not the real plugin): plain components that keep the
// state the game sets (enabled flag, text, width, radio value) and pass pointer events to
// the registered input delegates. There is no drawing and no hit testing: the host sends events
// with HostTap/HostPress/HostRelease and types with UITextField.HostType.
using System;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE_OFF,
		RELEASE_OFF,
		SWIPE
	}

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public interface IUIObject
{
	GameObject gameObject { get; }
}

public class SpriteRoot : MonoBehaviour
{
	public float width;

	public void SetSize(float a_width, float a_height)
	{
		width = a_width;
	}
}

public class AutoSpriteControlBase : SpriteRoot, IUIObject
{
	public bool controlIsEnabled = true;
	public string text = "";

	// One multicast delegate: a copy made by Instantiate does not carry the original's handlers.
	EZInputDelegate m_inputDelegate;

	public virtual string Text
	{
		get { return text; }
		set { text = value; }
	}

	public void AddInputDelegate(EZInputDelegate a_del)
	{
		m_inputDelegate += a_del;
	}

	// Calls every registered delegate with the event, only while the control is enabled and its
	// object is active.
	public virtual void OnInput(POINTER_INFO a_ptr)
	{
		if (controlIsEnabled && gameObject.active && m_inputDelegate != null)
		{
			m_inputDelegate(ref a_ptr);
		}
	}

	// Host hooks: a finger pressing and releasing on the control.
	public void HostTap()
	{
		HostSend(POINTER_INFO.INPUT_EVENT.PRESS);
		HostSend(POINTER_INFO.INPUT_EVENT.TAP);
	}

	public void HostPress()
	{
		HostSend(POINTER_INFO.INPUT_EVENT.PRESS);
	}

	public void HostRelease()
	{
		HostSend(POINTER_INFO.INPUT_EVENT.RELEASE);
	}

	void HostSend(POINTER_INFO.INPUT_EVENT a_evt)
	{
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = a_evt;
		ptr.targetObj = this;
		OnInput(ptr);
	}
}

public class UIButton : AutoSpriteControlBase
{
}

public class UIRadioBtn : AutoSpriteControlBase
{
	public bool Value;

	// State 2 is Disabled (0 True, 1 False).
	public void SetState(int a_state)
	{
		if (a_state == 2)
		{
			controlIsEnabled = false;
		}
	}
}

public class UIProgressBar : AutoSpriteControlBase
{
}

public class UITextField : AutoSpriteControlBase
{
	// The field shows its text through a SpriteText on the same object when there is one.
	public override string Text
	{
		get
		{
			SpriteText label = GetComponent<SpriteText>();
			return label ? label.Text : text;
		}
		set
		{
			text = value;
			SpriteText label = GetComponent<SpriteText>();
			if (label)
			{
				label.Text = value;
			}
		}
	}

	// Host hook: the player typing into the field; ignored while it is disabled or inactive.
	public void HostType(string a_text)
	{
		if (controlIsEnabled && gameObject.active)
		{
			Text = Text + a_text;
		}
	}
}

public class UIScrollList : MonoBehaviour, IUIObject
{
	public bool controlIsEnabled = true;

	// Parents the row under the list.
	public void AddItem(GameObject a_item)
	{
		a_item.transform.parent = transform;
	}

	public void ScrollListTo(float a_pos)
	{
	}
}

public class SpriteText : MonoBehaviour
{
	public string text = "";

	public string Text
	{
		get { return text; }
		set { text = value; }
	}
}
