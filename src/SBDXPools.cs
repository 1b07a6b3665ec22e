/*
 * Holds one persistent set of object pools, reached through the static Instance. The pools cover
 * score floaters, diamonds, diamond collect sprites and three line prefabs. Awake keeps the first
 * instance, destroys any duplicates and builds the pools. GetObject then returns an object from
 * the pool for a given identifier.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADETRA.QUADETRAObjectPooling;

public class SBDXPools : MonoBehaviour {

	[HideInInspector]
	public static SBDXPools Instance;

	[SerializeField]
	private GameObject scorefloater;
	[SerializeField]
	private GameObject collectibleDiamondPrefab;
	[SerializeField]
	private GameObject diamondCollectSprite;
	[SerializeField]
	private GameObject line100;
	[SerializeField]
	private GameObject line200;
	[SerializeField]
	private GameObject line300;

	private Dictionary<SBDXPoolIdentifiers, Pool> SBDXPoolsDict;

	void Awake(){
		// Any later copy destroys its own object and returns, so Instance and the pools stay
		// unique.
		if (Instance != null && Instance != this) {
			Destroy(this.gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (this.gameObject);
		InitPools ();
	}

	void InitPools(){
		// The line prefabs are scaled by screen aspect before they are handed to the pools. For
		// example, a 1920x1080 screen gives 1.7777778 × 1.7777778, about 3.16, as the x scale.
		float realWidth = 1.7777778f * ((float)Screen.width / (float)Screen.height);

		line100.transform.localScale = new Vector3 (realWidth, line100.transform.localScale.y, line100.transform.localScale.z);
		line200.transform.localScale = new Vector3 (realWidth, line200.transform.localScale.y, line200.transform.localScale.z);
		line300.transform.localScale = new Vector3 (realWidth, line300.transform.localScale.y, line300.transform.localScale.z);

		SBDXPoolsDict = new Dictionary<SBDXPoolIdentifiers, Pool> ();
		SBDXPoolsDict.Add (SBDXPoolIdentifiers.ScoreFloater, new Pool(scorefloater, 5, this.transform) );
		SBDXPoolsDict.Add (SBDXPoolIdentifiers.Diamond, new Pool (collectibleDiamondPrefab, 5, this.transform) );
		SBDXPoolsDict.Add (SBDXPoolIdentifiers.DiamondCollectSprite, new Pool (diamondCollectSprite, 25, this.transform) );
		SBDXPoolsDict.Add (SBDXPoolIdentifiers.Line100, new Pool (line100, 10, this.transform) );
		SBDXPoolsDict.Add (SBDXPoolIdentifiers.Line200, new Pool (line200, 10, this.transform) );
		SBDXPoolsDict.Add (SBDXPoolIdentifiers.Line300, new Pool (line300, 10, this.transform) );
	}

	/// <summary>
	/// Returns null for an identifier that has no pool; otherwise it hands back that pool's Object.
	/// </summary>
	public GameObject GetObject(SBDXPoolIdentifiers identifier){
		if (!SBDXPoolsDict.ContainsKey (identifier))
			return null;
		else
			return SBDXPoolsDict [identifier].Object;
	}
}
