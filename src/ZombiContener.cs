/*
 * Builds a fixed-size pool of enemies from mutantPrefab in Awake, then hands them out and takes
 * them back. Returned enemies are reparented under parent, which undoes any reparenting done while
 * they were in use.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombiContener : MonoBehaviour
{
    [SerializeField] private GameObject mutantPrefab;
    [SerializeField] private Transform parent;
    [Range(0, 100)] public int count;
    private Pools<DWEnemy> zombiChildrenPools;

    private void Awake()
    {
        this.FillPool();
    }

    public void FillPool()
    {
        List<DWEnemy> _mutantsList = new List<DWEnemy>();
        // Instances without a DWEnemy component are still created under parent but are left out of
        // the pool. A count of 0 gives an empty pool.
        for (int i = 0; i < this.count; i++)
        {
            GameObject _mutant = Instantiate(this.mutantPrefab);
            _mutant.transform.parent = this.parent;
            _mutant.transform.localPosition = Vector3.zero;
            _mutant.transform.localScale = Vector3.one;
            DWEnemy zombi = _mutant.GetComponent<DWEnemy>();
            if (zombi != null)
            {
                _mutantsList.Add(zombi);
            }
        }
        this.zombiChildrenPools = new Pools<DWEnemy>(_mutantsList, this.parent);
    }

    public DWEnemy GetZombi()
    {
        return this.zombiChildrenPools.Push();
    }
    public void ReturnZombi(ZombiChildren zombi)
    {
        this.zombiChildrenPools.Return(zombi);
        zombi.transform.parent = this.parent;
    }

    public void ReturnZombi(DWEnemy zombi)
    {
        this.zombiChildrenPools.Return(zombi);
        zombi.transform.parent = this.parent;
    }
}
