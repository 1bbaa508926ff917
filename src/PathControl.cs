/*
 * Builds a polyline path from this object and its children and converts between world positions
 * and path coordinates, where x is the distance along the path and y is the height. Awake chains
 * the points, so other scripts should call the conversions only after it has run.
 * GetPointFromHoriz maps a distance to a point on the polyline. GetHorizFromPoint projects a world
 * point onto the nearest suitable segment.
 */
using UnityEngine;
using System.Collections;

public class PathControl : MonoBehaviour {

	/// <summary>
	/// Holds one path vertex: its position, the unit direction to the next vertex (left zero on the
	/// last vertex), and the path length up to it.
	/// </summary>
	struct pathPoint{
		Vector3 s_position;
		Vector3 s_direction;
		float s_startLength;
		
		public Vector3 position {
			get {
				return s_position;
			}
			set {
				s_position = value;
			}
		}
		public Vector3 direction {
			get {
				return s_direction;
			}
			set {
				s_direction = value;
			}
		}
		public float startLength {
			get {
				return s_startLength;
			}
			set {
				s_startLength = value;
			}
		}
	}
	
	pathPoint[] thePath;
	
	public float totalLength = 0;
	public bool drawPath = false;

	void Awake() {
		ArrayList pointers = new ArrayList();
		
		int pointCount = 1;
		foreach(Transform child in transform){
			child.transform.position = new Vector3(child.transform.position.x, 0, child.transform.position.z);
			pointCount++;
			pointers.Add(child);
			child.renderer.enabled = false;
		}
		
		thePath = new pathPoint[pointCount];
		thePath[0].position = transform.position;
		thePath[0].startLength = 0;
		// Chains the vertices greedily: from each vertex the nearest remaining child comes next,
		// and its distance extends totalLength. With the root at (0,0,0) and children at (0,0,4)
		// and (0,0,1), the order is root, (0,0,1), (0,0,4), with startLengths 0, 1 and 4.
		for(int i = 0; i < thePath.Length - 1; i++){
			float dist = 9999;
			int index = -1;
			for(int h = 0; h < pointers.Count; h++){
				if(Vector3.Distance(thePath[i].position, ((Transform)pointers[h]).position) < dist){
					dist = Vector3.Distance(thePath[i].position, ((Transform)pointers[h]).position);
					index = h;
				}
			}
			totalLength += dist;
			thePath[i+1].position = ((Transform)pointers[index]).position;
			thePath[i+1].startLength = totalLength;
			thePath[i].direction = Vector3.Normalize(((Transform)pointers[index]).position - thePath[i].position);
			pointers.RemoveAt(index);
		}
	}
	
	void Update() {
		if(drawPath)
		for(int i = 0; i < thePath.Length - 1; i++){
			Debug.DrawLine(thePath[i].position, thePath[i+1].position);
		}
	}
	
	public Vector3 GetPointFromHoriz(float horizPos){
		if(horizPos < 0){
			horizPos = 0;
		}else if(horizPos > totalLength){
			horizPos = totalLength;
		}
		
		for(int i = 0; i < thePath.Length - 1; i++){
			// With startLengths 0, 5 and 9 and a horizPos of 7, this picks segment 1 and returns
			// the point 2 units past its start.
			if(horizPos >= thePath[i].startLength && horizPos <= thePath[i+1].startLength){
				// *sigh* vector loading time >_>
				return thePath[i].position + (thePath[i].direction * (horizPos - thePath[i].startLength));
			}
		}
		return new Vector3(0,0,0);
	}
	
	public Vector3 GetHorizFromPoint(Vector3 worldPosIn){		
		Plane[] bounds = new Plane[thePath.Length];
		Plane[] crossBounds = new Plane[thePath.Length];

		int foundBound = -1;
		float foundDist = 999999;
		

		
		for(int i = 0; i < bounds.Length; i++){
			// Vertical plane that contains the segment; its distance to a point is the sideways
			// offset from the path line.
			bounds[i] = new Plane(thePath[i].position, thePath[i].position + thePath[i].direction, thePath[i].position + Vector3.up);
			
			if(i == 0){
				Vector3 cross1 = Vector3.Cross(thePath[i].direction, Vector3.up);
				// Vertical plane across the path at the vertex; for later vertices it bisects the
				// turn between the two adjoining segments.
				crossBounds[i] = new Plane(thePath[i].position, thePath[i].position + cross1, thePath[i].position + Vector3.up);
			}else{
				Vector3 cross1 = Vector3.Cross(thePath[i].direction, Vector3.up);
				Vector3 cross2 = Vector3.Cross(thePath[i-1].direction, Vector3.up);
				Vector3 cross3 = (cross1+cross2)*0.5f;
				
				crossBounds[i] = new Plane(thePath[i].position, thePath[i].position + cross3, thePath[i].position + Vector3.up);
			}
			
		}
		
		for(int i = 0; i < bounds.Length; i++){
			float tmpDist = bounds[i].GetDistanceToPoint(worldPosIn);
			if(tmpDist < 0){
				tmpDist *= -1;
			}
			// Keeps the segment with the smallest sideways offset among those whose crossing plane
			// the point lies at or ahead of. An offset of exactly zero is skipped.
			if(tmpDist <= foundDist && tmpDist != 0 && crossBounds[i].GetSide(worldPosIn) == false){
				foundDist = tmpDist;
				foundBound = i;
			}
		}
		
		foundDist = bounds[foundBound].GetDistanceToPoint(worldPosIn);

		Vector3 cross = Vector3.Cross(thePath[foundBound].direction, Vector3.up);
		// Subtracting the signed offset along the sideways axis moves the point onto the segment
		// line. For a segment from the origin along +x and the point (3,2,1), the offset is 1 and
		// the projected point is (3,2,0). The result is (3, 2, 0), with z holding the segment
		// index.
		Vector3 otherPoint = (worldPosIn - cross*foundDist);

		float distAlong = Vector3.Distance(thePath[foundBound].position, new Vector3(otherPoint.x, 0, otherPoint.z));

		
		Vector3 finalVec = new Vector3(0,0,0);
		finalVec.y = otherPoint.y;
		
		finalVec.x = thePath[foundBound].startLength + distAlong;
		finalVec.z = foundBound;
		
		return finalVec;
	}
	
	/// <summary>
	/// Uses the same projection, but picks the nearest segment line over all vertices without the
	/// crossing-plane test, and prints the distances it finds.
	/// </summary>
	public Vector3 OldGetHorizFromPoint(Vector3 worldPosIn){
		Plane[] bounds = new Plane[thePath.Length];

		int foundBound = -1;
		float foundDist = 999999;

		for(int i = 0; i < bounds.Length; i++){
			bounds[i] = new Plane(thePath[i].position, thePath[i].position + thePath[i].direction, thePath[i].position + Vector3.up);
			float tmpDist = bounds[i].GetDistanceToPoint(worldPosIn);
			if(tmpDist < 0){
				tmpDist *= -1;
			}
			if(tmpDist <= foundDist && tmpDist != 0){
				foundDist = tmpDist;
				foundBound = i;
				
				print (tmpDist);
			}
		}
		
		foundDist = bounds[foundBound].GetDistanceToPoint(worldPosIn);
		print (foundDist);

		
		Vector3 cross = Vector3.Cross(thePath[foundBound].direction, Vector3.up);
		Vector3 otherPoint = (worldPosIn - cross*foundDist);

		float distAlong = Vector3.Distance(thePath[foundBound].position, new Vector3(otherPoint.x, 0, otherPoint.z));

		
		Vector3 finalVec = new Vector3(0,0,0);
		finalVec.y = otherPoint.y;
		
		finalVec.x = thePath[foundBound].startLength + distAlong;
		finalVec.z = foundBound;
		
		return finalVec;
	}
}
