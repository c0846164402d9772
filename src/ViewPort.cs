/*
 * Each frame, resizes this object and sets the UIRoot's manualHeight from the screen's
 * width-to-height ratio.
 */
using UnityEngine;

public class ViewPort : MonoBehaviour
{
		public  UIRoot  root;
	// Use this for initialization
	void Start ()
	{
	
	}
	// Update is called once per frame
	void Update ()
	{
				// For example, 1280x800 gives a ratio of 1.6, so the x scale is 640*1280/800 =
				// 1024. At 1024x768 the last branch sets manualHeight to 768.
				if ((float)Screen.width/(float)Screen.height>=1.6f && (float)Screen.width/(float)Screen.height<=1.77777777f)
				{
						transform.localScale=new Vector3(640*Screen.width/(float)Screen.height,640,1);
						root.manualHeight=640;
				}
				else if ((float)Screen.width/(float)Screen.height>1.77777777f)
				{
						root.manualHeight=640;
						transform.localScale=new Vector3(1136,640,1);
				}
				else
				{
						root.manualHeight=(int)(1024f/Screen.width*Screen.height);
						transform.localScale=new Vector3(1024,640,1);
				}	
		}
}
