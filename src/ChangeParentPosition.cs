using UnityEngine;
using System.Collections;

// The original use of this script is to move the 3D model from the parent to
// the start position of the 3D model.
[System.Serializable]
public class ChangeParentPosition : MonoBehaviour
{
	public GameObject	parentObject;
	public float		delay = 0.0f;
	
	// Use this for initialization
	public virtual IEnumerator Start()
	{
		// With zero delay the move happens in the first Start frame, with no wait.
		if( delay > 0 )
			yield return new WaitForSeconds(delay);

		// Move parent position to the original start position
		if( parentObject )
			parentObject.transform.position = transform.position;
		else
			transform.parent.position = transform.position;

		// Destroy the object
		Object.Destroy(gameObject);
	
	}
	
}
