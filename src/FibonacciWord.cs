using UnityEngine;
using System.Collections.Generic;

/// Generates the points needed for a fibonacci word (a plant like growth pattern)
public class FibonacciWord : MonoBehaviour {
	private string sequence = null;			/// Our production sequence

	public int numIterations = 0;			/// Production iterations into the word.

	public LineRenderer line;
	public float segLen = 1.0f;				/// How long each line segment is.

	public bool useDense = false;			/// Should we use the dense (compressed) fibonacci word?

	public GameObject follower;
	List<Vector3> vertexPositions;			/// Vertex positions. (Mainly used if we're activating a follower.)

	void Awake()
	{
		if (follower != null)
			follower.SetActive( false );

		GenerateSequence();				// Generate our word.

		if (useDense)					
			DenseSequence();			// Compress it, if desired.

		GenerateLinePoints();			// Position the points.
	}

	/// <summary>
	/// Generate the sequence.
	/// </summary>
	void GenerateSequence()
	{
		string prev1 = "0";				/// Hold the previous 1 and 2 letters.
		string prev2 = "1";				
		
		sequence = string.Empty;
		
		// Generate the words.
		for (int i = 0; i < numIterations; i++)
		{
			sequence = prev1 + prev2;	// Add the result of the previous string combination.

			prev2 = prev1;				// Update our prev's.
			prev1 = sequence;
		}
	}

	/// <summary>
	/// Determine the points to build our line around. Turn left and right.
	/// </summary>
	void GenerateLinePoints()
	{
		// Index 0 is the origin vertex; each later character adds one vertex, so the vertex count
		// equals the sequence length.
		int idx = 1;						/// We always ignore our first 0.

		int strLen = sequence.Length;

		line.SetVertexCount( strLen );

		vertexPositions = new List<Vector3>();
		vertexPositions.Add( Vector3.zero );				/// We always want to start at the origin.

		Vector3 dir = new Vector3( 0, segLen, 0 );			/// We always want to start going upwards.

		for (; idx < strLen; idx++)
		{	// Our new direction vector.
			Vector3 newPos = vertexPositions[idx-1] + dir;

			line.SetPosition( idx, newPos );
			vertexPositions.Add( newPos );

			if (useDense)
				dir = DenseDirection( dir, sequence[idx] );
			else
			if (sequence[idx].Equals('0'))
				dir = DetermineDirection( dir, idx );
		}

		// Finally, animate a ball (or whatever) travelling along the path.
		TraversePath();
	}

	/// <summary>
	/// Compress the sequence using the dense method.
	/// </summary>
	void DenseSequence()
	{
		// Compress.
		int idx = 1, strLen = sequence.Length;
		
		string compressedString = string.Empty;
		
		// Reads pairs, so an odd-length word drops its last character; "11" never occurs and
		// matches no case.
		for (; idx < strLen; idx += 2)
		{
			switch (sequence[idx-1].ToString() + sequence[idx].ToString())
			{
			case "01":
				compressedString += "1";
				break;
			case "00":
				compressedString += "0";
				break;
			case "10":
				compressedString += "2";
				break;		
			}
		}

		sequence = compressedString;
		ConvertDenseSequence();
	}
	
	/// <summary>
	/// Modifies sequence by converting the dense string into a normal (meaning meaningful) string.
	/// </summary>
	void ConvertDenseSequence()
	{
		int i = 0, end = sequence.Length;

		string convertedString = string.Empty;

		for (; i < end; i++)
		{
			switch (sequence[i].ToString())
			{
			case "1":
				convertedString += "02";
				break;
			case "0":
				convertedString += "21";
				break;
			case "2":
				convertedString += "10";
				break;
			}
		}

		sequence = convertedString;
	}

	Vector3 DenseDirection(Vector3 prevDir, char character)
	{
		Vector3 curDir = Vector3.zero;

		switch (character)
		{
		case '0':
			curDir = prevDir;
			break;
		case '1':
			curDir = Quaternion.AngleAxis (90, Vector3.forward ) * prevDir;
			break;
		case '2':
			curDir = Quaternion.AngleAxis (-90, Vector3.forward ) * prevDir;
			break;
		}

		return curDir;
	}

	/// <summary>
	/// Determine the direction our trail goes in.
	/// </summary>
	/// <returns>The direction.</returns>
	/// <param name="prevDir">Previous direction.</param>
	/// <param name="idx">The index of the current character.</param>
	Vector3 DetermineDirection(Vector3 prevDir, int idx)
	{
		Vector3 curDir = Vector3.zero;

		// An even idx means we turn to the left.
		if (idx % 2 == 0)
			curDir = Quaternion.AngleAxis (-90, Vector3.forward ) * prevDir;	
		else
			curDir = Quaternion.AngleAxis (90, Vector3.forward) * prevDir;

		curDir.Normalize();
		curDir *= segLen;

		return curDir;
	}

	/// <summary>
	/// Traverse the path with a ball (or whatever) to show the direction our path connects together.
	/// </summary>
	void TraversePath()
	{
		if ( follower != null )
		{
			var path = vertexPositions.ToArray();
			
			// Random delay and duration so that several followers move out of step.
			float delay = Random.Range( 0.5f, 2.0f );
			float time = Random.Range( 5.0f, 10.0f );
			
			// Activate the ball.
			follower.gameObject.transform.position = path[0];
			follower.SetActive( true );
			
			iTween.MoveTo( follower.gameObject, iTween.Hash(
				"path", path,
				"delay", delay,
				"time", time,
				"islocal", true,
				"onstart", "ActivateFollower",
				"onstarttarget", gameObject,
				"looptype", iTween.LoopType.pingPong,
				"easeType", iTween.EaseType.linear
				));
		}
	}

	/// <summary>
	/// Called from our onstart declaration in our iTween.Hash call above.
	/// </summary>
	void ActivateFollower()
	{
		follower.SetActive( true );
	}
}
