/*
 * Turns a held mouse button into a stroke of brush objects that follow objHandler. Each frame it
 * fits a quadratic curve through the previous, last and current handler positions and places one
 * brush per point, spaced roughly radius apart. Brushes are pooled; after the camera renders,
 * every active brush is hidden and returned to the pool, so each set is drawn in one frame only.
 * onStartDraw, drawing and onEndDraw report handler positions to listeners.
 */
using Battlehub.Dispatcher;
using System.Collections.Generic;
using UnityEngine;

public class CutDrawMask : MonoBehaviour
{
	public GameObject brush;
	public GameObject objHandler;
	public GameObject objMat; //底布位置
	public float radius = 0.5f;
	public Vector2 Offset;
	private List<GameObject> brushesPool = new List<GameObject>();
	private List<GameObject> activeBrushes = new List<GameObject>();
	private bool startDraw;
	private bool twoPoints;
	private Vector2 lastPos;
	private Vector2 penultPos;

	public event DrawHandler onStartDraw;
	public event DrawHandler onEndDraw;
	public event DrawHandler drawing;

	public delegate void DrawHandler(Vector2 pos);

	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		GetInput();
	}

	void GetInput()
	{
		if(Input.GetMouseButtonDown(0))
		{
			startDraw = true;
			if(onStartDraw != null)
			{
				onStartDraw(VectorTransfer(objHandler.transform.localPosition));
			}
			penultPos = objHandler.transform.localPosition;

			if (Singleton<Finger_Tips>.Instance != null)
			{
				Singleton<Finger_Tips>.Instance.CloseFinger();
			}
		}
		else if(Input.GetMouseButton(0))
		{
			// The first held frame only records lastPos; curves are drawn from the second frame
			// on, and only when the handler has moved.
			if (twoPoints && Vector2.Distance(objHandler.transform.localPosition, lastPos) > 0)
			{
				Vector2 curPos = objHandler.transform.localPosition;

				float verticalDist = Vector2.Distance(lastPos, curPos);
				// Example: a 1.2 move with radius 0.5 gives 2 segments, so one midpoint plus both
				// ends are brushed; short moves still get 1.
				int verticalSegments = (int) (verticalDist / radius);
				if (verticalSegments < 1)
					verticalSegments = 1;

				Vector2[] vectors = Bezier(penultPos, lastPos, curPos, verticalSegments);
				for (int i = 0; i < vectors.Length; i++)
				{
					InstanceBrush(VectorTransfer(vectors[i]));
				}

				if(drawing != null)
				{
					drawing(VectorTransfer(objHandler.transform.localPosition));
				}

				lastPos = curPos;
				// The last interior point, or lastPos when there is none, becomes the next control
				// point, keeping the stroke smooth across frames.
				penultPos = vectors[vectors.Length - 2];
			}
			else
			{
				twoPoints = true;
				lastPos = objHandler.transform.localPosition;
			}
		}
		else if(Input.GetMouseButtonUp(0))
		{
			if(onEndDraw != null)
			{
				onEndDraw(VectorTransfer(objHandler.transform.localPosition));
			}
			startDraw = false;
			twoPoints = false;
		}
	}

	void OnPostRender()
	{
		InitBrushes();
	}

	void InitBrushes()
	{
		for (int i = 0; i < activeBrushes.Count; i++)
		{
			activeBrushes[i].SetActive(false);
			brushesPool.Add(activeBrushes[i]);
		}
		activeBrushes.Clear();
	}

	void InstanceBrush(Vector2 pos)
	{
		GameObject go;
		if(brushesPool.Count > 0)//~重复利用
		{
			go = brushesPool[brushesPool.Count - 1];
			brushesPool.RemoveAt(brushesPool.Count - 1);

		}
		else
		{
			go = GameObject.Instantiate(brush, pos, Quaternion.identity);
			go.transform.SetParent(transform, false);
		}

		if (objMat != null)
		{
			// Positions are made relative to objMat before the Offset is added.
			pos -= (Vector2) objMat.transform.position;
		}

		go.transform.position = pos + Offset;
		go.transform.localScale = Vector3.one * radius;
		go.SetActive(true);
		activeBrushes.Add(go);
	}
	
	public Vector2[] Bezier(Vector2 start, Vector2 mid, Vector2 end, int segments)
	{
		float step = 1f / segments;
		Vector2[] vectors = new Vector2[segments - 1];
		for (int n = 0; n < vectors.Length; n++)
		{
			// mid and end are the curve's endpoints and start its control point; t stays strictly
			// between 0 and 1, e.g. segments 3 gives t = 1/3 and 2/3 and a result of four points.
			float t = step * (n + 1);
			vectors[n] = (1 - t) * (1 - t) * mid + 2 * t * (1 - t) * start + t * t * end;
		}
		List<Vector2> list = new List<Vector2>();
		list.Add(mid);
		list.AddRange(vectors);
		list.Add(end);

		return list.ToArray();
	}

	Vector2 VectorTransfer(Vector2 point)
	{
		return new Vector3(point.x, point.y, 0);
	}
}
