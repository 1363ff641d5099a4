/*
 * On Start, binds this object's transform to up to two named EasyTouch Controls axes and skips
 * blank names.
 */
using UnityEngine;

[AddComponentMenu("EasyTouch Controls/Set Direct Action Transform ")]
public class ETCSetDirectActionTransform : MonoBehaviour
{
	public string axisName1;
	public string axisName2;
	
	void Start()
	{
		if (!string.IsNullOrEmpty(axisName1))
		{
		    ETCInput.SetAxisDirecTransform(axisName1,transform);
		}

		if (!string.IsNullOrEmpty(axisName2))
		{
		    ETCInput.SetAxisDirecTransform(axisName2,transform);
		}
	}
}
