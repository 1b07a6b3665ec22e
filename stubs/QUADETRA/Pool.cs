// Stand-in for the vendor SDK's object pool (QUADETRA.QUADETRAObjectPooling): inactive copies
// of a prefab made up front under a parent; Object hands out an inactive one, switched on, and
// makes another copy when all are out.
using System.Collections.Generic;
using UnityEngine;

namespace QUADETRA.QUADETRAObjectPooling
{
	public class Pool
	{
		private readonly GameObject prefab;
		private readonly Transform parent;
		private readonly List<GameObject> objects = new List<GameObject>();

		public Pool(GameObject prefab, int count, Transform parent)
		{
			this.prefab = prefab;
			this.parent = parent;
			for (int i = 0; i < count; i++) {
				MakeCopy();
			}
		}

		public GameObject Object {
			get {
				foreach (GameObject pooled in objects) {
					if (!pooled.activeSelf) {
						pooled.SetActive(true);
						return pooled;
					}
				}
				GameObject copy = MakeCopy();
				copy.SetActive(true);
				return copy;
			}
		}

		private GameObject MakeCopy()
		{
			GameObject copy = (GameObject)UnityEngine.Object.Instantiate(prefab);
			copy.transform.SetParent(parent);
			copy.SetActive(false);
			objects.Add(copy);
			return copy;
		}
	}
}
