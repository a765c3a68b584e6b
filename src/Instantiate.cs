/*
 * Spawns the craft prefab at this object's position and rotation during Awake. It then gives the
 * new instance to both thumb controls and to the Gameplay script, and hands the craft the main
 * camera.
 */
using UnityEngine;

public class Instantiate : MonoBehaviour {
    public GameObject craft;

    void Awake()
    {
        GameObject _newCraft = Instantiate(craft, transform.position, transform.rotation) as GameObject;

        // Each tag lookup must find an object, or the GetComponent call made on it below throws.
        GameObject _leftThumb = GameObject.FindWithTag("ThumbLeft");
        GameObject _rightThumb = GameObject.FindWithTag("ThumbRight");
        GameObject _camera = GameObject.FindWithTag("MainCamera");

        GameObject _scripts = GameObject.FindWithTag("Scripts");

        _leftThumb.GetComponent<ThumbLeft>().m_player = _newCraft;
        _rightThumb.GetComponent<ThumbRight>().m_player = _newCraft;

        _newCraft.GetComponent<Player>().m_camera = _camera;
        _scripts.GetComponent<Gameplay>().SetPlayer(_newCraft);
    }
}
