/*
 * Declares callbacks for device input: one method for each button, each taking an
 * XperiaInput.EventType, plus methods for slide, pad and sticks. UnityEngine supplies Vector2 and
 * TouchPhase.
 */
using UnityEngine;
public interface XperiaEventHandler
{
	void AndroidMenuButton(XperiaInput.EventType a_event);
	void AndroidBackButton(XperiaInput.EventType a_event);
	/// <summary>
	/// Unlike the button methods, this one takes only a bool, a_open, instead of an EventType.
	/// </summary>
	void PhoneSlid(bool a_open);
	void StartButton(XperiaInput.EventType a_event);
	void SelectButton(XperiaInput.EventType a_event);
	void CrossButton(XperiaInput.EventType a_event);
	void SquareButton(XperiaInput.EventType a_event);
	void TriangleButton(XperiaInput.EventType a_event);
	void CircleButton(XperiaInput.EventType a_event);
	void LeftShoulderButton(XperiaInput.EventType a_event);
	void RightShoulderButton(XperiaInput.EventType a_event);
	void LeftArrowButton(XperiaInput.EventType a_event);
	void RightArrowButton(XperiaInput.EventType a_event);
	void UpArrowButton(XperiaInput.EventType a_event);
	void DownArrowButton(XperiaInput.EventType a_event);
	void DPad(Vector2 a_direction);
	/// <summary>
	/// Both thumbstick methods pair the direction with a Unity TouchPhase, which DPad lacks. A
	/// class implementing this interface must define all eighteen methods.
	/// </summary>
	void LeftThumbstick(Vector2 a_direction, TouchPhase touchPhase);
	void RightThumbstick(Vector2 a_direction, TouchPhase touchPhase);
}
