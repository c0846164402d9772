using UnityEngine;

/// <summary>
/// Empty component; its Start and Update hold no behaviour.
/// </summary>
public class ExtraScreen : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
