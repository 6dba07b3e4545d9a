// Stand-in for the waypoint mover (hoMove and PathManager): only the calls that the project
// makes. Nothing moves here: the mover records the path that it is given to follow.
using UnityEngine;

public class PathManager : MonoBehaviour
{
}

public class hoMove : MonoBehaviour
{
	public PathManager path;

	public void SetPath (PathManager newPath)
	{
		path = newPath;
		print (name + " follows " + newPath.name);
	}
}
