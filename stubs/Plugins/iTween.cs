// Stand-in for iTween's MoveTo: a component that moves its object's world position toward "x" (and "y")
// at "speed" units per second from where the object is on its first update, and removes itself there.
using System;
using System.Collections;
using UnityEngine;

public class iTween : Behaviour
{
	public enum EaseType { linear }

	Hashtable args;
	bool begun;
	Vector3 end;
	float speed;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		target.AddComponent<iTween>().args = args;
	}

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	internal override void EngineUpdate()
	{
		Vector3 position = transform.position;
		if (!begun)
		{
			begun = true;
			end = new Vector3(args.ContainsKey("x") ? Convert.ToSingle(args["x"]) : position.x, args.ContainsKey("y") ? Convert.ToSingle(args["y"]) : position.y, position.z);
			speed = Convert.ToSingle(args["speed"]);
		}
		float distance = Vector3.Distance(position, end), step = speed * Time.deltaTime;
		if (distance <= step)
		{
			transform.position = end;
			Destroy(this);
		}
		else transform.position = position + (end - position) * (step / distance);
	}
}
