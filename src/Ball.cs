/*
 * On touching a collider tagged Player, passes Index to BallsCollector, sends SlenderMover to the
 * spawn nearest this ball and destroys the parent object.
 */
using UnityEngine;

[System.Serializable]
public class Ball : MonoBehaviour {
	public int Index = 1;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public virtual void OnCollisionEnter (Collision collisionInfo) {
		if (collisionInfo.collider.tag == "Player"){
			BallsCollector.Instance.Collect(Index);
			SlenderMover.Instance.MoveToNearestSpawn(transform.position);
			Destroy(transform.parent.gameObject);
		}
	}

}
