/*
 * Downloads a high-score table for a level and fills a UIScrollList with one row per entry. Load
 * is a coroutine: it shows the loading indicator and waits on a WWW request built from the level
 * number. It then parses the '^'-separated reply into ListItemHighScore rows, pads the list with
 * blank rows and calls ShowLoading again, which this time destroys the indicator. EnableGUI
 * switches renderers and UI controls on a whole object tree.
 */
using UnityEngine;
using System.Collections;

public class ListHighScores : MonoBehaviour {
	
	public GameObject m_listItem = null;
	public GameObject m_listItemEmpty = null;
	public GameObject m_loadingIcon = null;
	public GameObject m_loadingText = null;
	
	public bool m_debug = false;
	/// <summary>
	/// True until Load starts. Load runs only while it is true, and ShowLoading reads it to choose
	/// between showing and destroying the indicator, so one component loads once.
	/// </summary>
	bool m_load = true;
	
	public int m_numberToShow = 100;
	
	string m_resourceURL = "http://highscores.example/highscorelist";
	string m_resourceURLExt = ".php";

	public void ShowLoading()
	{
		if(m_load)
		{	
			if(m_loadingIcon)
			{
				m_loadingIcon.GetComponent<MeshRenderer>().enabled = true;
			}
			
			if(m_loadingText)
			{
				m_loadingText.GetComponent<MeshRenderer>().enabled = true;
			}
			
		}
		else if(!m_load)
		{	
			if(m_loadingIcon)
			{
				Destroy(m_loadingIcon);
			}
			
			if(m_loadingText)
			{
				Destroy(m_loadingText);
			}
		}
	}
	
	
	public IEnumerator Load(int a_level)
	{
		GameObject mainMenu = GameObject.FindWithTag("MainCamera");
		// Rank to print on the next row. It ends one above the number of entries read.
		int count = 1;
		
		if(m_listItem && m_load)
		{			
			ShowLoading();
			m_load = false;
			UIScrollList scrollList = GetComponent<UIScrollList>();
			ArrayList textBodyArray = new ArrayList();
			// The level number goes between the base address and the extension.
			string url = m_resourceURL + a_level + m_resourceURLExt;
			
			if(m_debug)
				print ("url: " + url);

			WWW www = new WWW(url);
			yield return www;
			
			// A failed request only logs in debug mode. The list is still padded and the indicator
			// removed.
			if (www.error != null)
			{
				if(m_debug)
					print("www.error: " + www.error);
			}
			else
			{
				string textBody = www.text;
				
				// A reply starting with '<' is treated as an error page rather than score data.
				if(textBody.Length > 0 && textBody[0].ToString()=="<")
				{
					if(m_debug)
						print("page error");
				}
				else
				{
					if(m_debug)
						print("found page: " + textBody);
					
					
					string description = string.Empty;
					GameObject gameObj = null;
					
					if (textBody != string.Empty)
					{
						if(m_debug)
							print("got here: 2");
						
						// Tokens alternate key and value. For
						// "name^AAA^waves^12^kills^340^accuracy^55^cash^900^level^3" the rows get
						// rank "1.", name AAA and "Waves: 12  Kills: 340  Accuracy: 55%  Cash:
						// $900". The level value itself is never shown.
						string[] strings = textBody.Split('^');
						string strKey = string.Empty;
						string strValue = string.Empty;

						foreach(string tmpStr in strings)
						{
							if(m_debug)
								print("got here: 3");

							// A key word becomes the key only when none is pending. A value that
							// equals a key word, such as a player named cash, is read as the
							// value.
							if(tmpStr == "name" || tmpStr == "waves" || tmpStr == "kills" || tmpStr == "accuracy" || tmpStr == "cash" || tmpStr == "level")
							{
								if(strKey == string.Empty)
								{
									strKey = tmpStr;
									if(m_debug)
										print("strKey: " + strKey);
									
									continue;
								}
							}
								
							if(m_debug)
								print("got here: 4");
							
							if(strKey == "name")
							{
								strValue = tmpStr;
								
								if(m_debug)
									print("strValue: " + strValue);
								
								// The row is created on the name field, so each record must start
								// with name. The level field later finishes it.
								gameObj = Instantiate(m_listItem, m_listItem.transform.position, m_listItem.transform.rotation) as GameObject;
								gameObj.GetComponent<ListItemHighScore>().m_number.GetComponent<SpriteText>().Text = count + ".";
								count++;
								gameObj.GetComponent<ListItemHighScore>().m_name.GetComponent<SpriteText>().Text = strValue;
							}
							else if(strKey == "waves")
							{
								strValue = tmpStr;
								
								if(m_debug)
									print("strValue: " + strValue);
								
								description = "Waves: " + strValue;
							}
							else if(strKey == "kills")
							{
								strValue = tmpStr;
								
								if(m_debug)
									print("strValue: " + strValue);
								
								description = description + "  Kills: " + strValue;
							}
							else if(strKey == "accuracy")
							{
								strValue = tmpStr;
								
								if(m_debug)
									print("strValue: " + strValue);
								
								description = description + "  Accuracy: " + strValue + "%";
							}
							else if(strKey == "cash")
							{
								strValue = tmpStr;
								
								if(m_debug)
									print("strValue: " + strValue);
								
								description = description + "  Cash: $" + strValue;
							}
							else if(strKey == "level")
							{
								strValue = tmpStr;
								
								if(m_debug)
									print("strValue: " + strValue);
								
								// The level field closes a record: it writes the accumulated
								// description, adds the row and repositions the view.
								gameObj.GetComponent<ListItemHighScore>().m_description.GetComponent<SpriteText>().Text = description;
								
								scrollList.AddItem(gameObj);
				
								mainMenu.GetComponent<MainMenuCamera>().Reposition(gameObject.transform.parent.gameObject);
							}
								
							// Cleared after every value and after any unrecognised token, so a
							// stray token with no pending key is dropped.
							strKey = string.Empty;
							
						}
					}
				}
			}
			
		
			
			//this is to make sure the last item in the list is at the bottom without blocking the background
			GameObject gameObjEmpty = null;
			
			// Two blank rows are always added, plus one per 30 of count. Fifty-nine entries leave
			// count at 60, which adds two more rows, four in all.
			gameObjEmpty = Instantiate(m_listItem, m_listItem.transform.position, m_listItem.transform.rotation) as GameObject;
			gameObjEmpty.GetComponent<ListItemHighScore>().m_name.GetComponent<SpriteText>().Text = string.Empty;
			gameObjEmpty.GetComponent<ListItemHighScore>().m_description.GetComponent<SpriteText>().Text = string.Empty;
			gameObjEmpty.GetComponent<ListItemHighScore>().m_number.GetComponent<SpriteText>().Text = string.Empty;			
			scrollList.AddItem(gameObjEmpty);
			
			gameObjEmpty = Instantiate(m_listItem, m_listItem.transform.position, m_listItem.transform.rotation) as GameObject;
			gameObjEmpty.GetComponent<ListItemHighScore>().m_name.GetComponent<SpriteText>().Text = string.Empty;
			gameObjEmpty.GetComponent<ListItemHighScore>().m_description.GetComponent<SpriteText>().Text = string.Empty;
			gameObjEmpty.GetComponent<ListItemHighScore>().m_number.GetComponent<SpriteText>().Text = string.Empty;	
			scrollList.AddItem(gameObjEmpty);
			
			for(int cIndex = 0; cIndex < (count/30); cIndex++)
			{
				gameObjEmpty = Instantiate(m_listItem, m_listItem.transform.position, m_listItem.transform.rotation) as GameObject;
				gameObjEmpty.GetComponent<ListItemHighScore>().m_name.GetComponent<SpriteText>().Text = string.Empty;
				gameObjEmpty.GetComponent<ListItemHighScore>().m_description.GetComponent<SpriteText>().Text = string.Empty;
				gameObjEmpty.GetComponent<ListItemHighScore>().m_number.GetComponent<SpriteText>().Text = string.Empty;
				scrollList.AddItem(gameObjEmpty);
			}

			mainMenu.GetComponent<MainMenuCamera>().Reposition(gameObject.transform.parent.gameObject);
			

			// m_load is now false, so this call destroys the loading icon and text.
			ShowLoading();
		}
	}
	
	/// <summary>
	/// Sets the renderer and each of the listed UI controls that is present, then recurses into
	/// every child, so a whole menu subtree changes at once. A null object returns at once.
	/// </summary>
	public void EnableGUI(GameObject a_object, bool a_enable)
	{
		if(!a_object)
			return;
		
		if(a_object.GetComponent<MeshRenderer>())
			a_object.GetComponent<MeshRenderer>().enabled = a_enable;
		
		if(a_object.GetComponent<UITextField>())
			a_object.GetComponent<UITextField>().controlIsEnabled = a_enable;
		
		if(a_object.GetComponent<UIButton>())
			a_object.GetComponent<UIButton>().controlIsEnabled = a_enable;
		
		if(a_object.GetComponent<UIRadioBtn>())
			a_object.GetComponent<UIRadioBtn>().controlIsEnabled = a_enable;
		
		if(a_object.GetComponent<UIScrollList>())
			a_object.GetComponent<UIScrollList>().controlIsEnabled = a_enable;
		
		
		bool found = true;
		int cIndexChild = 0;
		while(found)
		{
			if(cIndexChild >= a_object.transform.childCount)
				break;
			
			GameObject obj = a_object.transform.GetChild(cIndexChild).gameObject;
			
			if(!obj)
			{
				found = false;
				break;
			}
			else
			{
				EnableGUI(obj, a_enable);
			}
			
			cIndexChild++;
		}
	}
}
