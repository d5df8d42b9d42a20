/*
 * Shows the flash renderers for two frames on each Fire call. Each shot picks one tile of a
 * texXtiles by texYtiles texture sheet, either at random or in sequence, and selects it through
 * the texture offset.
 */
using UnityEngine;
using System.Collections;

public class MuzzleFlash : MonoBehaviour
{
    public Renderer[] flashes;
    public bool randomizeTexTile;
    public int texXtiles;
    public int texYtiles;
    int _lastTexTile;
    Vector2 offset;

    void OnEnable()
    {
        for (int i = 0; i < flashes.Length; i++)
        {
            flashes[i].enabled = false;
        }
    }

    public void Fire()
    {
        // Cancels a flash still showing, so a rapid second shot starts a fresh two-frame window.
        StopAllCoroutines();
        StartCoroutine(FireC());
    }

    private IEnumerator FireC()
    {
        int tile = 0;
        if (randomizeTexTile)
        {
            _lastTexTile = tile;
            tile = UnityEngine.Random.Range(0, texXtiles * texYtiles);
        }
        else
        {
            // Sequential mode increments and wraps modulo the tile count; with 2 by 2 tiles the
            // order is 1, 2, 3, 0, 1.
            tile = (_lastTexTile = _lastTexTile + 1) % (texXtiles * texYtiles);
        }
        // tile / texXtiles is integer division, giving the row; with 2 by 2 tiles, tile 3 gives
        // offset y = 1/2 = 0.5 and x = (3 % 2)/2 = 0.5.
        offset.y = Mathf.Floor(tile / texXtiles) / texYtiles;
        offset.x = (tile % texXtiles) / (float)texXtiles;

        for (int i = 0; i < flashes.Length; i++)
        {
            flashes[i].material.mainTextureOffset = offset;
            flashes[i].enabled = true;
        }

        // Two yields keep the flash visible for exactly two rendered frames.
        yield return null;

        yield return null;

        for (int i = 0; i < flashes.Length; i++)
        {
            flashes[i].enabled = false;
        }
    }
}
