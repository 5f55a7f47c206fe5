/*
 * Contract for 2D display objects that can be torn down through destroy.
 */
using UnityEngine;

public interface T2DEntity 
{
	void destroy();
}
