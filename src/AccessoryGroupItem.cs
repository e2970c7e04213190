/*
 * Data holder for one decoration group: the file name the catalog uses as its lookup key, a star
 * requirement, and the shape and position that the random pickers filter on. Decorations and
 * Amount are parallel lists, so Decorations[i] is used Amount[i] times.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AccessoryGroupItem
{
	private string fileName;
	private int starReq;
	private string shape;
	private string position;
	private List<Ingredient> decorations;
	private List<int> amount;
    
	public String FileName {
		get{ return fileName;}
		set{ fileName = value;}
	}

	public int StarReq {
		get { return starReq; }
		set { starReq = value; }
	}

	public string Shape {
		get { return shape; }
		set { shape = value; }
	}

	public string Position {
		get { return position; }
		set { position = value; }
	}

	public List<Ingredient> Decorations {
		get { return decorations; }
		set { decorations = value; }
	}

	public List<int> Amount {
		get { return amount; }
		set { amount = value; }
	}

	/// <summary>
	/// Leaves out the two decoration lists; only the four scalar fields appear.
	/// </summary>
	public override string ToString()
	{
		return string.Format(
			"AccessoryGroupItem: \nFileName={0}, \nStarReq={1}, \nShape={2}, \nPosition={3}", 
			FileName, 
			StarReq, 
			Shape,
			Position);

	}
	
}
