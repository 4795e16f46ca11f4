/*
 * Lets a held left mouse button in the leftmost sixth of the screen slide two transforms in
 * opposite directions along their local x axis. OnGUI draws a button that flips openUI's active
 * state, plus readouts of both x positions; the two methods share only the serialized references.
 */
using UnityEngine;

public class CameraTuner : MonoBehaviour {
    public Transform left;
    public Transform right;

    public GameObject openUI;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButton(0))
        {
            // Screen.width / 6 is integer division, so on a 1920-wide screen the zone is x < 320.
            if (Input.mousePosition.x < Screen.width / 6)
            {
                bool isUp;
                if (Input.mousePosition.y < Screen.height * 0.5f)
                {
                    isUp = false;
                }
                else
                {
                    isUp = true;
                }

                if (right != null)
                {
                    // Upper half of the screen: right gains and left loses 0.05 units of x per
                    // second of holding; lower half reverses both.
                    right.localPosition += new Vector3((isUp ? 1 : -1) * Time.deltaTime * 0.05f, 0, 0);
                }

                if (left != null)
                {
                    left.localPosition -= new Vector3((isUp ? 1 : -1) * Time.deltaTime * 0.05f, 0, 0);
                }
            }
        }
	}

    void OnGUI()
    {
        if (GUILayout.Button("Toggle"))
        {
            if (openUI != null)
            {
                openUI.SetActive(!openUI.activeSelf);
            }
        }

        if (left != null)
        {
            GUILayout.Label(left.localPosition.x.ToString());
        }

        if (right != null)
        {
            GUILayout.Label(right.localPosition.x.ToString());
        }
    }
}
