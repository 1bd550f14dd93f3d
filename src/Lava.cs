/*
 * Simulates a lava surface as a row of height offsets joined by springs, one per segment, and
 * rebuilds its mesh and collider outline from them every fixed step. Start builds the triangle
 * strip once, schedules random drops and listens for level commands that set a target height.
 * FixedUpdate moves the whole body toward that height and runs the simulation. Contacts dip the
 * surface, notify DestroyOnHitLava components, and damage and push back hit areas.
 */
using UnityEngine;
using System.Collections.Generic;
using Chronos;
using System;

public class Lava : MonoBehaviour {

	[Header("Components")]
	public MeshFilter MeshFilter;
	public MeshRenderer MeshRenderer;
	public PolygonCollider2D PolygonCollider2D;

	public Timeline Timeline;
	public LevelSpawnInterpreter Interpreter;

	[Header("Settings")]
	public LavaSettings Settings;

	[Header("Dimensions")]
	public int Segments = 64;
	public float Width = 32f;
	public float Height = 8f;

	[Header("Geometry")]
	public float Scale = 1f;
	public float UVScale = 1f;
	public float UVMoveSpeed = 6f;
	public float TopOverlap = 1f;
	public string SortingLayer = "Effects";
	public int SortingOrder = -50;

	public float HeightSpeed = 0.5f;

	public bool RippleWhenMoving = true;

	Mesh mesh;
	
	float[] offsets;
	float[] forces;
	float desiredY;
	
	List<Vector3> vertices = new List<Vector3> ();
	List<Vector2> uvs = new List<Vector2> ();
	List<Vector2> poly = new List<Vector2> ();

	// Damage and Hit Areas
	Damage damage;
	Pushback pushback;
	Dictionary<HitArea, float> timestamps = new Dictionary<HitArea, float> ();

	float GetY (float x) {

		// x is measured from the left edge, so with Width 32 and 64 segments x = 10 maps to 10 /
		// 32 * 64 = segment 20; values outside the strip clamp to the first or last segment.
		int index = Mathf.RoundToInt(Mathf.Clamp (x / Width * Segments, 0, Segments - 1));
		return offsets [index];

	}

	public Vector3 GetSurfaceLevel (Vector3 position) {
		var x = Mathf.Clamp (position.x + Width / 2f, 0, Width);
		return new Vector3 (position.x, transform.position.y + GetY(x), 0);
	}
	
	void Start () {

		offsets = new float[Segments];
		forces = new float[Segments];

		mesh = new Mesh ();
		MeshFilter.sharedMesh = mesh;

		MeshRenderer.sortingLayerName = SortingLayer;
		MeshRenderer.sortingOrder = SortingOrder;

		damage = GetComponent<Damage>();

		if (damage != null && Settings != null) {
			damage.Amount = Settings.Damage;
		}

		pushback = GetComponent<Pushback>();

		mesh.Clear();
		
		UpdateVertices ();
		
		var triangles = new List<int> ();
		
		// Vertices come in pairs, top at 2i and bottom at 2i + 1, so each gap between segments i
		// and i + 1 becomes two triangles: 64 segments give 63 quads.
		for (var i = 0; i < Segments - 1; i++) {
			
			triangles.Add (i * 2);
			triangles.Add (i * 2 + 2);
			triangles.Add (i * 2 + 1);
			
			triangles.Add (i * 2 + 2);
			triangles.Add (i * 2 + 3);
			triangles.Add (i * 2 + 1);
			
		}
		
		mesh.SetIndices (triangles.ToArray(), MeshTopology.Triangles, 0);

		InvokeRepeating ("DripDrop", 0, Settings.DropInterval);

		desiredY = transform.position.y;

		if (Interpreter != null) {
            // Only commands whose first word is LAVA are handled: the second word sets the target
            // height and an optional third sets the speed, both parsed with the invariant culture
            // so a dot is the decimal separator; the interpreter is then resumed.
            Interpreter.OnCommand += (string[] c) => {
                if (c[0] != "LAVA"){ return; }
                desiredY = float.Parse (c[1], System.Globalization.CultureInfo.InvariantCulture);
                if (c.Length >= 3) {
                    HeightSpeed = float.Parse(c[2], System.Globalization.CultureInfo.InvariantCulture);
                }
                Interpreter.Invoke("Resume", 0);
                
            };
		}

	}
	
	void DripDrop () {

        DripDrop (1);

	}

	void DripDrop (float scale) {

		var segment = UnityEngine.Random.Range (0, Segments);
		
		// Both speed and height are pushed down, so the dip shows at once before springing back.
		forces [segment] -= Settings.DropForce * scale;
		offsets [segment] -= Settings.DropOffset * scale;


	}
	
	void UpdateVertices () {

		vertices.Clear();
		uvs.Clear();
		poly.Clear();

		for (var i = 0; i < Segments; i++) {

			var x = i * (Width / Segments);

			vertices.Add (new Vector3 (x - Width / 2f, GetY(x) + TopOverlap, 0f));
			vertices.Add (new Vector3 (x - Width / 2f, GetY(x) - Height, 0f));
			
			// The scroll advances in steps of 1 / UVScale: with UVScale 1 and UVMoveSpeed 6 it
			// moves by 1 six times per second.
			var timeOffset = Mathf.Floor(Timeline.time * UVMoveSpeed  * UVScale) / UVScale;

			uvs.Add (new Vector2 ((float)i / (float)(Segments) * UVScale + timeOffset, 1));
			uvs.Add (new Vector2 ((float)i / (float)(Segments) * UVScale + timeOffset, 0));

		}

		// The outline runs along the top left to right, then along the bottom right to left,
		// closing the loop; the bottom run also includes x = Width, whose height GetY clamps to
		// the last segment.
		for (var i = 0; i < Segments; i++) {

			var x = i * (Width / Segments);
			poly.Add(new Vector2(x - Width / 2f, GetY(x)));

		}

		for (var i = Segments; i >= 0; i--) {

			var x = i * (Width / Segments);
			poly.Add(new Vector2(x - Width / 2f, GetY(x) - Height));

		}

		if (PolygonCollider2D != null) {
			PolygonCollider2D.SetPath(0, poly.ToArray());
		}

		mesh.SetVertices(vertices);
		mesh.SetUVs(0, uvs);
		mesh.RecalculateBounds();
		
	}
	
	void UpdateOffsets () {

		var currentForces = new float[Segments];

		forces.CopyTo (currentForces, 0);

		var factor = 1f / Settings.SimulationIterations * Timeline.fixedDeltaTime;
		
		// Offsets do not change inside these loops, so each iteration adds the same neighbour pull
		// at 1 / SimulationIterations of a step; with 5 iterations the total is one step's worth.
		for (var i = 0; i < Settings.SimulationIterations; i++) {

			for (var j = 0; j < Segments; j++) {

				if (j > 0) {
					var leftDiff = offsets [j] - offsets [j - 1];
					currentForces [j] += Settings.Spring * -leftDiff * Settings.Propagation * factor;
				}
				
				if (j < Segments - 1) {
					var rightDiff = offsets [j] - offsets [j + 1];
					currentForces [j] += Settings.Spring * -rightDiff * Settings.Propagation * factor;
				}
				
			}

		}
		
		forces = currentForces;
		
		for (int i = 0; i < Segments; i++) {

			forces [i] += Mathf.Sin(i / Settings.Frequency + Timeline.time * 1.3f) * Settings.Amplitude + Mathf.Sin(i / Settings.Frequency * 3f - Timeline.time * 2f) * Settings.Amplitude / 2f;

		}
		
		for (var i = 0; i < Segments; i++) {

			// Each segment is pulled back toward zero and its speed damped before integrating;
			// with Damp 1 and a 0.02 step, two percent of the speed is removed.
			forces [i] -= Settings.Spring * offsets [i] * Timeline.fixedDeltaTime;
			forces [i] -= Settings.Damp * forces [i] * Timeline.fixedDeltaTime;

			offsets [i] += forces [i] * Timeline.fixedDeltaTime;
			
		}
		
	}

	void FixedUpdate () {

		if (Timeline.clock.paused) {
			return;
		}

		var deltaY = desiredY - transform.position.y;

		// More than one unit from the target, the body moves at a steady HeightSpeed; within one
		// unit a Lerp eases it in.
		if (deltaY < -1) {
			transform.position += Vector3.down * Timeline.deltaTime * HeightSpeed;
		} else if (deltaY > 1) {
			transform.position += Vector3.up * Timeline.deltaTime * HeightSpeed;
		} else {
			transform.position = Vector3.Lerp (transform.position, new Vector3(transform.position.x, desiredY, transform.position.z), Timeline.fixedDeltaTime * HeightSpeed);
		}

		if (RippleWhenMoving && Mathf.Abs(deltaY) > 0.5f) {

			// At a 0.02 fixed step, 0.02 * 50 gives full-size drops each step while the lava
			// moves.
			DripDrop(Time.fixedDeltaTime * 50);

		}
		
		UpdateOffsets();
		UpdateVertices();

	}

	void HandleCollider (Collider2D collider) {

		if (collider == null) {
			return;
		}

		if (collider.attachedRigidbody != null){
			DestroyOnHitLava destroyOnHit = collider.attachedRigidbody.GetComponent<DestroyOnHitLava>();
			if (destroyOnHit != null){
				destroyOnHit.HitLava(this);
			}
		}

		if (collider == null || damage == null || (collider.attachedRigidbody != null && collider.attachedRigidbody.CompareTag ("Gem"))) {
			return;
		}

		var hitArea = collider.GetComponent<HitArea>();

		if (hitArea != null) {
			// Each hit area takes damage at most once per 0.25 seconds of timeline time.
			if (!timestamps.ContainsKey (hitArea) || Timeline.time - timestamps [hitArea] > 0.25f) {
				damage.DoDamage (hitArea);
				timestamps [hitArea] = Timeline.time;

				var pushbackable = collider.attachedRigidbody.GetComponent<Pushbackable>();
				if (pushbackable != null) {
					pushbackable.DoPushback (pushback, Vector2.zero);
				}

			}
		}

	}

	void OnTriggerEnter2D(Collider2D other) {
		
		if (other.CompareTag ("Disturb Lava")) {
			float x = other.transform.position.x;
			AddForceAtX(x, Timeline.fixedDeltaTime * 70);
		}

		HandleCollider (other);

	}
	
	void OnCollisionEnter2D(Collision2D other) {

		if (other.collider.CompareTag ("Disturb Lava")) {
			float x = other.contacts [0].point.x;
			AddForceAtX(x, Timeline.fixedDeltaTime * 70);
		}
		
		HandleCollider (other.collider);

	}

	public void AddForceAtX (float x, float forceMultiplier = 1) {
		
		var index = Mathf.RoundToInt(Mathf.Clamp ((x + Width/2f) / Width * Segments, 0, Segments - 1));
		forces [index] += Settings.DipForce * forceMultiplier;

	}

}
