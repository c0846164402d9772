/*
 * Puts one material from a list onto a child renderer, either the stored index or, when random
 * selection is on, an index from TaoSoNgauNhien.Range. Start applies the stored index once, and
 * SetMaterial can be called again later. Skinned mesh renderers are preferred, and plain mesh
 * renderers are used only when none are found.
 */
using UnityEngine;

public class ThayDoiTexVatlieu : MonoBehaviour {
	public bool isRandomSelect;
	public int selectTexure;
	public Material[] materials;

	// Use this for initialization
	void Start () {
		SetMaterial(selectTexure);
	}

	/// <summary>
	/// An empty list, or an index outside 0..Length-1, returns without touching the renderers or
	/// selectTexure.
	/// </summary>
	public void SetMaterial(int index){
		if (materials == null || materials.Length == 0)
		{
			return;
		}
		
		if (index < 0 || index >= materials.Length)
		{
			return;
		}
		
		selectTexure = index;
		
		SkinnedMeshRenderer[] renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
		if (renderers != null && renderers.Length > 0)
		{
			int nNewIndex = 0;
			if (isRandomSelect)
			{
				//선택한 텍추어
				nNewIndex = TaoSoNgauNhien.Range(0, materials.Length);
				// Range(0, Length) yields 0..Length-1, so three materials give 0, 1 or 2,
				// replacing the index passed in.
				selectTexure = nNewIndex;
				
			}
			else if (selectTexure < 0 || selectTexure >= materials.Length)
			{
				Debug.LogWarning("not available texture index! (" + selectTexure + ")");
				selectTexure = 0;
			}
			
			// If the first renderer's object name contains "shadow", the second renderer gets the
			// material instead, so at least two renderers must exist.
			if (renderers[0].gameObject.name.Contains("shadow")) 
			{
				renderers[1].material = materials[selectTexure];
			}
			else 
			{
				renderers[0].material = materials[selectTexure];
			}
		}
		else 
		{
			// Same selection as above, applied to plain mesh renderers.
			MeshRenderer[] meshrenders = GetComponentsInChildren<MeshRenderer>();
			if (meshrenders != null && meshrenders.Length > 0)
			{
				int nNewIndex = 0;
				if (isRandomSelect)
				{
					//선택한 텍추어
					nNewIndex = TaoSoNgauNhien.Range(0, materials.Length);
					selectTexure = nNewIndex;
					
				}
				else if (selectTexure < 0 || selectTexure >= materials.Length)
				{
					Debug.LogWarning("not available texture index! (" + selectTexure + ")");
					selectTexure = 0;
				}
				
				if (meshrenders[0].gameObject.name.Contains("shadow")) 
				{
					meshrenders[1].material = materials[selectTexure];
				}
				else 
				{
					meshrenders[0].material = materials[selectTexure];
				}
			}
		}
	}
}
