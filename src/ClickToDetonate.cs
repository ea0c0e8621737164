using UnityEngine;

public class ClickToDetonate : MonoBehaviour
{
	
	public GameObject currentDetonator;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		//detonator creation, uses ray, raycast, and mouse input to detect where the mouse is clicking.
		if (Input.GetMouseButtonDown(0))
        {
			Ray testTouch = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			
			if (Physics.Raycast(testTouch, out hit, 1000))
			{
				float size = this.currentDetonator.GetComponent<Detonator>().size/3;
				
				// Pushes the blast out along the surface normal by a third of the detonator size,
				// e.g. size 9 lifts it 3 units off the hit surface.
				Vector3 newPoint = hit.point + Vector3.Scale(hit.normal, new Vector3(size,size,size));
				
				GameObject newDetonator = Instantiate(this.currentDetonator, newPoint, Quaternion.identity) as GameObject;
				newDetonator.GetComponent<Detonator>().detail = 1;
				// Each click leaves a clone, so it is removed after 10 seconds.
				Destroy(newDetonator, 10.0f);
			}
			
			
		}
	
	}
}
