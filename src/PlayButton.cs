/*
 * Menu button that, on release, calls GoRight on the MainMenuCamera of the object tagged
 * MainCamera. Start looks that object up once. Press and drag only run the base GUIButton
 * behaviour.
 */
using UnityEngine;

public class PlayButton : GUIButton
{
    private GameObject m_mainCamera;

    // Use this for initialization
    private void Start()
    {
        m_mainCamera = GameObject.FindWithTag("MainCamera");
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public override void OnDown(Vector2 a_input)
    {
        base.OnDown(a_input);
    }

    public override void OnUp()
    {
        base.OnUp();
        m_mainCamera.GetComponent<MainMenuCamera>().GoRight();
    }

    public override void OnDrag(Vector2 a_input)
    {
        base.OnDrag(a_input);
    }
}
