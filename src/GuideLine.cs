/*
 * Draws a predicted path that starts at the parent's position, runs along its forward direction
 * and is recomputed every frame. Each raycast against the Bar and Wall layers adds a point. Arrow
 * bars turn the ray along their right axis, and other hits reflect it. A miss adds an end point at
 * full length and stops the path.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideLine : MonoBehaviour {
	LineRenderer lineRenderer;
    GameObject parentPiggy;
	
    List<Vector3> guidePoints;
    int guideMask;

	void Awake() {
		parentPiggy = transform.parent.gameObject;
		lineRenderer = GetComponent<LineRenderer>();
	
        guidePoints = new List<Vector3>();
	}
	
	void Start() {
		guideMask = LayerMask.GetMask("Bar", "Wall");
	}

	void Update() {
		CalcGuideLine();
		RenderGuideLine();
	}
	
	void CalcGuideLine() {
		// 가이드 라인 계산
        guidePoints.Clear();
        guidePoints.Add(parentPiggy.transform.position);

		Ray ray = new Ray(parentPiggy.transform.position, parentPiggy.transform.forward);
        
        // The path therefore holds at most MAX_GUIDE_POINT + 1 points, including the start.
        for (int i=0; i<MementoConstants.MAX_GUIDE_POINT; i++)
        {
            RaycastHit hit;
		    if(Physics.Raycast(ray, out hit, MementoConstants.GUIDELINE_LENGTH, guideMask) == true)
            {
                if(hit.collider.tag == "ArrowBar")
                {
                    // 화살표 각도대로 이동시킵니다.
                    guidePoints.Add(hit.point);
                    ray.origin = hit.point;
                    ray.direction = hit.collider.transform.right;
                }
		        else
                {
                    guidePoints.Add(hit.point);
                    ray.origin = hit.point;
                    ray.direction = Vector3.Reflect(ray.direction, hit.normal);
                }
            }
            else
            {
                guidePoints.Add(ray.origin + ray.direction * MementoConstants.GUIDELINE_LENGTH);
                // Setting i to the limit ends the loop after this miss.
                i = MementoConstants.MAX_GUIDE_POINT;
            }
        }
	}
	
	void RenderGuideLine() {
		// 가이드 라인 출력
		lineRenderer.enabled = true;
        // The vertex count is reset from the list each frame, so points left over from a longer
        // earlier path are dropped.
        lineRenderer.SetVertexCount(guidePoints.Count);
        for (int i=0; i<guidePoints.Count; i++)
        {
            lineRenderer.SetPosition(i, guidePoints[i]);
        }
	}
}
