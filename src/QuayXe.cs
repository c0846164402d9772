using UnityEngine;

/// <summary>
/// Spins the object around the up axis at rotation degrees per second after delayTime seconds.
/// </summary>
public class QuayXe : MonoBehaviour 
{
    private Transform customTransform;
    public float rotation;
    public float delayTime;
	// Use this for initialization
	void Start () 
    {
        customTransform = transform;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if( delayTime > 0 )
        {
            delayTime -= Time.deltaTime;
            return;
        }
        
        customTransform.Rotate(Vector3.up, Time.deltaTime*rotation);
	}
}
