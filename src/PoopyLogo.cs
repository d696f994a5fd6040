using UnityEngine;

/**	
	@brief: The PoopyLogo class handles the animation and state of the poopy logo sprites 
*/
public class PoopyLogo : MonoBehaviour 
{
	/** The poopy ball! @note Game object accessed by the prefab */
	public GameObject Ball;
	
	/** The poopy shadow! @note Game object accessed by the prefab */
	public GameObject Shadow;
	
	/** Setup, does nothing */
	public void Start()	{}
	
	/** Updates the animation and state of the poopy logo */
	public void Update() 
	{
		// Each axis swings between 0.75 and 0.85, with y a quarter cycle behind x; one full wobble
		// takes about 0.63 seconds.
		float distortedX = 0.8f + 0.05f * Mathf.Cos(10 * Time.time);
		float distortedY = 0.8f + 0.05f * Mathf.Sin(10 * Time.time);
		
		this.transform.localScale = new Vector3(distortedX,distortedY,1);
	}
}
