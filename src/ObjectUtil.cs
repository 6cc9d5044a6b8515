using UnityEngine;

public static class ObjectUtil {
	/* Recursively looks for a child of a container by name
	 * */
	public static Transform GetChildByName(this Transform rootNode, string childName) {
		// Depth-first search in child order that returns the first match or null. rootNode itself
		// is never compared.
		Transform tResult = null;
		foreach (Transform tChild in rootNode) {  
			if (tChild.name == childName) {  
				return tChild;  
			}
			tResult = GetChildByName(tChild, childName);
			if (tResult != null) {
				return tResult;
			}
		}  
		return tResult;  
	} 
}
