/*
 * An on-screen button that drops the current weapon: release, release-off or tap calls
 * Player.Fire(true). Start caches the tagged objects, registers the input delegate, hides the
 * button and places it above the right thumbstick. Show shows it only if no advert, pause, player
 * death or active XperiaControls stands in the way. Hide turns off both rendering and input.
 */
using UnityEngine;

public class DropBtn : MonoBehaviour
{
    private GameObject m_player;

    private GameObject m_thumbStick;

    private GameObject m_xperiaController;

    private GameObject m_inGameMenu;

    private GameObject m_scripts;

    //***
    void Start()
    {
        // menu system
        m_inGameMenu = GameObject.FindWithTag( "InGameMenu" );

        m_player = GameObject.FindWithTag( "Player" );

        m_scripts = GameObject.FindWithTag( "Scripts" );

        // thumbstick position
        m_thumbStick = GameObject.FindWithTag( "ThumbRight" );

        // add event listener
        GetComponent<UIButton>().AddInputDelegate( BtnInput );

        m_xperiaController = GameObject.FindWithTag( "XperiaController" );

        Hide();

        // Requires a ThumbRight-tagged object; the button sits 0.3 units above it.
        transform.position = m_thumbStick.transform.position + new Vector3( 0.0f, 0.3f, 0.0f );
    }

    //***
    private void BtnInput( ref POINTER_INFO ptr )
    {
        // A press alone does nothing; release, release-off and tap each fire once.
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            if ( m_player )
            {
                m_player.GetComponent<Player>().Fire( true );
            }
        }
    }

    //***
    public void Show()
    {
        // An advert, a pause or a dead player each hide the button and return before the
        // controller check.
        if ( m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing() )
        {
            Hide();
            return;
        }
        
        // abort because paused
        if ( m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused() )
        {
            Hide();
            return;
        }

        if ( m_player && m_player.GetComponent<Player>().GetIsDead() )
        {
            Hide();
            return;
        }

        // With XperiaControls active the on-screen button is hidden; when there is no controller
        // object, it is shown.
        if ( m_xperiaController )
        {
            if ( !m_xperiaController.GetComponent<XperiaControls>().IsXperiaControlsActive() )
            {
                renderer.enabled = true;
                GetComponent<UIButton>().controlIsEnabled = true;
            }
            else
            {
                Hide();
            }
        }
        else
        {
            renderer.enabled = true;
            GetComponent<UIButton>().controlIsEnabled = true;
        }
    }

    //***
    public void Hide()
    {
        renderer.enabled = false;
        GetComponent<UIButton>().controlIsEnabled = false;
    }
}
