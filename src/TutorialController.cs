/*
 * Drives a paged, image-based tutorial overlay. Callers name a page with TutorialStatus, which
 * picks one of m_tutorialImageTextures for the image quad and shows the overlay. Each tap of the
 * next button calls HideTutorial, which moves to the sequence's next page or closes it.
 * SetTutorialActive toggles the overlay renderers, cursor, button input and on-screen thumb
 * controls together, and calls the in-game menu's PauseGameTutorial for pages that open or close a
 * sequence. Update hides the overlay on its first frame, shows a closing page once enough pages
 * have been dismissed, and later shows a one-off reminder after a stretch of live play.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// True while an overlay page is visible; only SetTutorialActive changes it.
    /// </summary>
    private bool m_tutorialActive = false;
    public GameObject m_background;
    public GameObject m_text;
    public GameObject m_next;
    /// <summary>
    /// Name of the page on screen, or empty when no sequence is running. HideTutorial uses it to
    /// pick the next page, and SetTutorialActive uses it to decide whether to make the pause call.
    /// </summary>
    private string m_tutorialStatus = string.Empty;
    private int m_tutorialCameraIndex = 0;
    /// <summary>
    /// Set on the first Update so the overlay is hidden once before any page is shown; while it is
    /// false, SetTutorialActive skips the pause call.
    /// </summary>
    private bool m_init = false;

    /// <summary>
    /// Found by tag in Start; FindWithTag yields null when no object has the tag, which is why each
    /// use checks these first.
    /// </summary>
    private GameObject m_xperiaController;
    private GameObject m_thumbRight;
    private GameObject m_thumbLeft;
    private GameObject m_tutorialImage;
    public GameObject m_tutorialContinueBtn;

    /// <summary>
    /// Deferred thumb-control update: when a page closes and an Xperia controller object exists,
    /// Update waits a few frames before choosing to show or hide the thumbs.
    /// </summary>
    private int m_checkShowFrameCount = 0;
    private int m_checkShowFrameCountMax = 2;
    private bool m_checkShow = false;

    /// <summary>
    /// Counts every HideTutorial call; Update shows the "finish" page once this reaches 17.
    /// </summary>
    private int m_allTutorialScreensCount = 0;
    /// <summary>
    /// Cleared after "finish" is shown, which stops it repeating and also starts the move-on
    /// reminder timer.
    /// </summary>
    private bool m_showLastTutorialScreen = true;

    /// <summary>
    /// TutorialStatus indexes this up to 27, so it needs at least 28 entries. Indices 0 to 17 serve
    /// the default pages, 18 and 23 the intro and reminder, 19 to 22 the Xperia-control variants,
    /// and 24 to 27 the variants for the "Other" platform.
    /// </summary>
    public Texture2D[] m_tutorialImageTextures;
    /// <summary>
    /// Pages that may be shown only once; only "intro" and "init" are ever added, so any other page
    /// can be shown again.
    /// </summary>
    private ArrayList m_tutorialStatusStrings = new ArrayList();

    /// <summary>
    /// Seconds of eligible play since "finish" was shown; "moveon" appears once this passes
    /// m_reminderToMoveOnTimerMax.
    /// </summary>
    private float m_reminderToMoveOnTimer = 0;
    public float m_reminderToMoveOnTimerMax = 300.0f;
    private bool m_reminderToMoveOnShown = false;

    private GameObject m_scripts;
    private GameObject m_inGameMenu;
    private GameObject m_player;

    private GameObject m_constantObj;

    public bool IsActive()
    {
        return m_tutorialActive;
    }

    /// <summary>
    /// Shows or hides the whole overlay as one unit, so the flag, cursor, renderers and button
    /// input stay in step.
    /// </summary>
    private void SetTutorialActive(bool a_value)
    {
        Screen.showCursor = a_value;
        m_tutorialActive = a_value;

        if(m_background)
        {
            m_background.renderer.enabled = m_tutorialActive;
        }

        if(m_tutorialImage)
        {
            m_tutorialImage.renderer.enabled = m_tutorialActive;
        }

        if(m_text)
        {
            m_text.renderer.enabled = m_tutorialActive;
        }

        if(m_next)
        {
            m_next.GetComponent<UIButton>().controlIsEnabled = m_tutorialActive;
            m_next.renderer.enabled = m_tutorialActive;
         
            // m_next must have at least one child; the first child's renderer is toggled together
            // with the button's own renderer.
            m_next.transform.GetChild(0).gameObject.transform.renderer.enabled = m_tutorialActive;
        }

        if(m_thumbRight && m_thumbLeft)
        {
            // Showing a page always hides the thumbs. On hiding, if an Xperia controller object
            // exists, the choice is deferred to Update, because whether its controls are active
            // decides the thumbs; without one the thumbs are shown directly.
            if(a_value == true)
            {
               m_thumbRight.GetComponent<ThumbRight>().Hide();
               m_thumbLeft.GetComponent<ThumbLeft>().Hide();
            }
            else
            {
                if(m_xperiaController)
                {
                   m_checkShow = true;
                   m_checkShowFrameCount = 0;
                }
                else
                {
                   m_thumbRight.GetComponent<ThumbRight>().Show(false);
                   m_thumbLeft.GetComponent<ThumbLeft>().Show();
                }
            }
        }

        // PauseGameTutorial is called on every show and hide except before initialisation and for
        // follow-up pages ending in .1, .2 or .3. Closing a sequence clears the status first, so
        // the final dismissal still reaches it. For example, "door" calls it, "door.1" and
        // "door.2" skip it, and dismissing "door.2" calls it again.
        if(m_init == false || m_tutorialStatus == "init.1" || m_tutorialStatus == "init.2" ||  m_tutorialStatus == "weapon.1" || m_tutorialStatus == "weapon.2" ||
           m_tutorialStatus == "weapon.3" || m_tutorialStatus == "entry.1" || m_tutorialStatus == "entry.2" || m_tutorialStatus == "door.1" || m_tutorialStatus == "door.2" ||
           m_tutorialStatus == "shotgun.1" || m_tutorialStatus == "random.1")
        {

        }
        else
        {
           GameObject.FindWithTag("InGameMenu").GetComponent<InGameMenu>().PauseGameTutorial();
        }
    }

    void Start()
    {
       // These lookups run once, so tagged objects created after Start are never picked up.
       m_xperiaController = GameObject.FindWithTag("XperiaController");
       m_thumbRight = GameObject.FindWithTag("ThumbRight");
       m_thumbLeft = GameObject.FindWithTag("ThumbLeft");
       m_tutorialImage = GameObject.FindWithTag("TutorialImage");
		
		m_scripts = GameObject.FindWithTag("Scripts");
        m_inGameMenu = GameObject.FindWithTag("InGameMenu");
        m_player = GameObject.FindWithTag("Player");

        m_constantObj = GameObject.FindWithTag("ConstantObj");
		
       if(m_next)
       {
          // Routes the next button's pointer events to TutorialNextBtn, which turns a tap or
          // release into HideTutorial.
          m_next.GetComponent<UIButton>().AddInputDelegate(TutorialNextBtn);
       }
    }

    void Update()
    {
        // Runs on the first frame, after the Start of every object has run. A page opened by
        // another object's Start before this point is cleared and hidden here, and because m_init
        // is still false this hide skips the pause call.
        if(m_init == false)
        {
           m_tutorialStatus = string.Empty;
           SetTutorialActive(false);

           m_init = true;
        }

        // Every HideTutorial call counts, including dismissals of follow-up pages, so 17 counts
        // dismissals rather than distinct sequences; "finish" then shows once, when no page is
        // open.
        if(m_allTutorialScreensCount >= 17 && m_showLastTutorialScreen == true && m_tutorialActive == false)
        {
           TutorialStatus("finish");

           m_showLastTutorialScreen = false;
        }

        // The reminder clock runs only while no advert is showing, the menu is not paused and the
        // player is alive, and only after "finish" has been shown.
        if((m_scripts && m_inGameMenu && m_player) && (m_scripts.GetComponent<Adverts>().IsAdvertShowing() == false && m_inGameMenu.GetComponent<InGameMenu>().IsPaused() == false &&
           m_player.GetComponent<Player>().GetIsDead() == false))
         {
            if(m_showLastTutorialScreen == false && m_reminderToMoveOnShown == false)
            {
               // Accumulates scaled frame time, so with the default maximum of 300 the reminder
               // appears after 300 seconds of such play.
               m_reminderToMoveOnTimer += 1.0f * Time.deltaTime;

               if(m_reminderToMoveOnTimer > m_reminderToMoveOnTimerMax)
               {
                  TutorialStatus("moveon");

                  m_reminderToMoveOnShown = true;
               }
            }
         }

        // The count starts at 0 and the check needs it above 2, so the thumbs are resolved on the
        // fourth Update pass after the flag is set; counts 0, 1 and 2 fall through.
        if(m_checkShow)
        {
            if(m_checkShowFrameCount > m_checkShowFrameCountMax)
            {
               if(m_xperiaController && m_thumbRight && m_thumbLeft)
               {
                  if(m_xperiaController.GetComponent<XperiaControls>().IsXperiaControlsActive())
                  {
                     m_thumbRight.GetComponent<ThumbRight>().Hide();
                     m_thumbLeft.GetComponent<ThumbLeft>().Hide();
                  }
                  else
                  {
                     m_thumbRight.GetComponent<ThumbRight>().Show(false);
                     m_thumbLeft.GetComponent<ThumbLeft>().Show();
                  }
               }

               m_checkShow = false;
            }

            m_checkShowFrameCount++;
        }
    }
	
    private void TutorialNextBtn(ref POINTER_INFO ptr)
    {
        // A tap, or a release after a press on the button, closes the page; moving off it does
        // not.
        if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP 	||
        		 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE )
        {
           HideTutorial();
        }
    }

    /// <summary>
    /// Moves the current sequence on. A first page leads to its .1 page and so on, the last page
    /// clears the status and hides the overlay, and "intro" leads into "init". Any other status,
    /// such as "finish", "moveon" or an empty one, just hides the overlay.
    /// </summary>
    public void HideTutorial()
    {
       if(m_tutorialStatus == "intro")
       {
           TutorialStatus("init");
       }
       else if(m_tutorialStatus == "init")
       {
           TutorialStatus("init.1");
       }
       else if(m_tutorialStatus == "init.1")
       {
           TutorialStatus("init.2");
       }
       else if(m_tutorialStatus == "init.2")
       {
           // Clearing before hiding lets SetTutorialActive make the pause call at the end of the
           // sequence, and sends any later HideTutorial call to the plain hide.
           m_tutorialStatus = string.Empty;

           SetTutorialActive(false);
       }
       else if(m_tutorialStatus == "weapon")
       {
           TutorialStatus("weapon.1");
       }
       else if(m_tutorialStatus == "weapon.1")
       {
           TutorialStatus("weapon.2");
       }
       else if(m_tutorialStatus == "weapon.2")
       {
           TutorialStatus("weapon.3");
       }
       else if(m_tutorialStatus == "weapon.3")
       {
           m_tutorialStatus = string.Empty;

           SetTutorialActive(false);
       }
       else if(m_tutorialStatus == "entry")
       {
           TutorialStatus("entry.1");
       }
       else if(m_tutorialStatus == "entry.1")
       {
           TutorialStatus("entry.2");
       }
       else if(m_tutorialStatus == "entry.2")
       {
           m_tutorialStatus = string.Empty;

           SetTutorialActive(false);
       }
       else if(m_tutorialStatus == "door")
       {
           TutorialStatus("door.1");
       }
       else if(m_tutorialStatus == "door.1")
       {
           TutorialStatus("door.2");
       }
       else if(m_tutorialStatus == "door.2")
       {
           m_tutorialStatus = string.Empty;

           SetTutorialActive(false);
       }
       else if(m_tutorialStatus == "shotgun")
       {
           TutorialStatus("shotgun.1");
       }
       else if(m_tutorialStatus == "shotgun.1")
       {
           m_tutorialStatus = string.Empty;

           SetTutorialActive(false);
       }
       else if(m_tutorialStatus == "random")
       {
           TutorialStatus("random.1");
       }
       else if(m_tutorialStatus == "random.1")
       {
           m_tutorialStatus = string.Empty;

           SetTutorialActive(false);
       }
       else
       {
           SetTutorialActive(false);
       }

       // Counted for every call whatever the status, including calls made when no page is open.
       m_allTutorialScreensCount++;
    }

    public void ShowTutorial()
    {
        SetTutorialActive(true);
    }

    /// <summary>
    /// Opens the named page: sets the status, textures the image quad for it and shows the overlay.
    /// Passing a_bypassStatusCheck as true forces a page already recorded in
    /// m_tutorialStatusStrings to show again.
    /// </summary>
    public void TutorialStatus(string a_tutorialStatus, bool a_bypassStatusCheck = false)
    {
       // The status is stored before the check, so a repeat of a recorded page still changes what
       // HideTutorial moves on from, even though nothing is shown.
       m_tutorialStatus = a_tutorialStatus;

       if(StatusExists(m_tutorialStatus) == true && a_bypassStatusCheck == false)
       {
          return;
       }

       // Each branch sets at most one texture; an unknown name changes no texture but still shows
       // the overlay with the previous image.
       if(m_tutorialStatus == "intro")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[18]);
           }

           // Recording "intro" makes later TutorialStatus("intro") calls return early.
           m_tutorialStatusStrings.Add(m_tutorialStatus);
       }
       else if(m_tutorialStatus == "init")
       {
           // Platform-dependent pages check for "Other" first, then for active Xperia controls,
           // then fall back to the default. The texture changes only when an Xperia controller
           // object exists; otherwise the previous image stays.
           if(m_tutorialImage && m_xperiaController)
           {
              if(m_constantObj.GetComponent<ConstantObj>().PlatformIs() == "Other")
              {
                  m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[24]);
              }
              else
              {
                  if(m_xperiaController.GetComponent<XperiaControls>().IsXperiaControlsActive())
                  {
                      m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[19]);
                  }
                  else
                  {
                      m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[0]);
                  }
              }
           }

           if(m_text)
           {
              // Pages that open a sequence clear the label text; follow-up pages leave it
              // unchanged.
              m_text.GetComponent<SpriteText>().Text = string.Empty;
           }

           m_tutorialStatusStrings.Add(m_tutorialStatus);
       }
       else if(m_tutorialStatus == "init.1")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[1]);
           }
       }
       else if(m_tutorialStatus == "init.2")
       {
            if(m_tutorialImage && m_xperiaController)
            {
              if(m_constantObj.GetComponent<ConstantObj>().PlatformIs() == "Other")
              {
                 m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[25]);
              }
              else
              {
                if(m_xperiaController.GetComponent<XperiaControls>().IsXperiaControlsActive())
                {
                    m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[20]);
                }
                else
                {
                    m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[2]);
                }
              }
            }
       }
       else if(m_tutorialStatus == "entry")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[7]);
           }

           if(m_text)
           {
              m_text.GetComponent<SpriteText>().Text = string.Empty;
           }
       }
       else if(m_tutorialStatus == "entry.1")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[8]);
           }
       }
       else if(m_tutorialStatus == "entry.2")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[9]);
           }
       }
       else if(m_tutorialStatus == "door")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[10]);
           }
       }
       else if(m_tutorialStatus == "door.1")
       {
           if(m_tutorialImage && m_xperiaController)
           {
               if(m_constantObj.GetComponent<ConstantObj>().PlatformIs() == "Other")
               {
                  m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[27]);
               }
               else
               {
                 if(m_xperiaController.GetComponent<XperiaControls>().IsXperiaControlsActive())
                 {
                   m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[22]);
                 }
                 else
                 {
                   m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[11]);
                 }
               }
           }
       }
       else if(m_tutorialStatus == "door.2")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[12]);
           }
       }
       else if(m_tutorialStatus == "random")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[15]);
           }

           if(m_text)
           {
              m_text.GetComponent<SpriteText>().Text = string.Empty;
           }
       }
       else if(m_tutorialStatus == "random.1")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[16]);
           }
       }
       else if(m_tutorialStatus == "weapon")
       {
           if(m_tutorialImage && m_xperiaController)
           {
               if(m_xperiaController.GetComponent<XperiaControls>().IsXperiaControlsActive())
               {
                  m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[3]);
               }
               else
               {
                  m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[3]);
               }
           }

           if(m_text)
           {
              m_text.GetComponent<SpriteText>().Text = string.Empty;
           }
       }
       else if(m_tutorialStatus == "weapon.1")
       {
           if(m_tutorialImage && m_xperiaController)
           {
               if(m_constantObj.GetComponent<ConstantObj>().PlatformIs() == "Other")
               {
                  m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[26]);
               }
               else
               {
                  if(m_xperiaController.GetComponent<XperiaControls>().IsXperiaControlsActive())
                  {
                      m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[21]);
                  }
                  else
                  {
                      m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[4]);
                  }
               }
           }
       }
       else if(m_tutorialStatus == "weapon.2")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[5]);
           }
       }
       else if(m_tutorialStatus == "weapon.3")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[6]);
           }
       }
       else if(m_tutorialStatus == "shotgun")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[13]);
           }
       }
       else if(m_tutorialStatus == "shotgun.1")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[14]);
           }
       }
       else if(m_tutorialStatus == "finish")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[17]);
           }
       }
       else if(m_tutorialStatus == "moveon")
       {
           if(m_tutorialImage)
           {
              m_tutorialImage.renderer.material.SetTexture("_MainTex", m_tutorialImageTextures[23]);
           }
       }

        ShowTutorial();
    }

    /// <summary>
    /// Linear search of the recorded pages; an entry that is not a string becomes null and never
    /// matches a non-null name.
    /// </summary>
    private bool StatusExists(string a_tutorialStatus)
    {
       for(int i = 0; i < m_tutorialStatusStrings.Count; i++)
       {
           string tutorialStatusString = m_tutorialStatusStrings[i] as string;

           if(tutorialStatusString == a_tutorialStatus)
           {
              return true;
           }
       }

       return false;
    }
}
