/*
 * Holds the three text objects of one high-score row and sets their SpriteText, skipping any that
 * are unassigned. Awake blanks all three.
 */
using UnityEngine;

public class ListItemHighScore : MonoBehaviour {

	public GameObject m_name = null;
	public GameObject m_description = null;
	public GameObject m_number = null;
	
	// Use this for initialization
	void Awake () {
		
		SetName(string.Empty);
		SetDescription(string.Empty);
		SetNum(-1);
		
	}
	
	public void SetName(string a_name)
	{
		if( m_name)
		{
			m_name.GetComponent<SpriteText>().Text = a_name;
		}
	}
	
	public void SetDescription(string a_description)
	{
		if(m_description)
		{
			m_description.GetComponent<SpriteText>().Text = a_description;
		}
	}
		
	/// <summary>
	/// Negative numbers, such as the -1 Awake uses, clear the text instead of printing it.
	/// </summary>
	public void SetNum(int a_num)
	{
		if(m_number && a_num >= 0)
		{
			m_number.GetComponent<SpriteText>().Text = a_num.ToString();
		}
		else if(m_number)
		{
			m_number.GetComponent<SpriteText>().Text = string.Empty;
		}
	}
}
