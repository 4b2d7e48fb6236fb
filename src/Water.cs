/*
 * Builds a Width by Height grid of water tiles under this object, then bobs each tile up and down
 * on its own sine phase and shades its green by height. Start creates the tiles with their
 * per-tile state and then launches a coroutine. Every 0.05 seconds, that coroutine advances each
 * phase and writes the new position and color back to the tile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Water : MonoBehaviour
{
    [SerializeField] GameObject WaterTilePrefab;
    [SerializeField] float WaterTileWidth;
    [SerializeField] int Width;
    [SerializeField] int Height;
    List<WaterTileData> _waterTiles = new List<WaterTileData>();
    float baseGreen;

    private void Start()
    {
        // The prefab's scale is set before instancing, so every tile takes the configured width in
        // x and z.
        WaterTilePrefab.transform.localScale = new Vector3(WaterTileWidth, 1, WaterTileWidth);
        WaterTileWidth = WaterTilePrefab.transform.localScale.x;
        // Rows start half a span back from the origin; WaterTileWidth 2 and Height 4 place tiles
        // at x = -4, -2, 0, 2.
        float x = -WaterTileWidth * Height / 2;
        float z = -WaterTileWidth * Width  / 2; 
        for (int i = 0; i < Width; ++i)
        {
            for (int j = 0; j < Height; ++j)
            {
                var tile = GameObject.Instantiate(WaterTilePrefab, this.transform);
                // Reading .material gives each tile its own material instance, so color changes
                // touch only that tile.
                var mat = tile.GetComponent<MeshRenderer>().material;
                tile.transform.localPosition = new Vector3(x, 0, z);
                // A random starting phase keeps the tiles from moving in lockstep.
                float startTimer = Random.Range (0, 2 * Mathf.PI);
                _waterTiles.Add(new WaterTileData { material = mat, times = startTimer, transform = tile.transform });
                x += WaterTileWidth;
            }
            x = -WaterTileWidth * Height / 2;
            z += WaterTileWidth;
        }
        // The first tile's green is the reference that ChangeColorInHeight offsets, so the grid
        // needs at least one tile here.
        baseGreen = _waterTiles[0].material.color.g;
        StartCoroutine(MyUpdate());
    }

    Color RandomNewColor (Color baseColor)
    {
        float h, s, v;
        Color.RGBToHSV(baseColor, out h, out s, out v);
        v = Random.Range(v - 0.1f, 1);
        h = Random.Range(h - 0.1f, h + 0.1f);
        s = Random.Range(s- 0.1f, 1);
        return Color.HSVToRGB(h, s, v);
    }
    /// <summary>
    /// Keeps red and blue and resets alpha to 1. Green drops by half the height, so a crest at 0.2
    /// is 0.1 darker and a trough 0.1 lighter.
    /// </summary>
    Color ChangeColorInHeight (Color color, float height)
    {
        return new Color(color.r, baseGreen - height * 0.5f, color.b);
    }

    void Update()
    {
    }

    IEnumerator MyUpdate ()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            for (int i = 0; i < _waterTiles.Count; ++i)
            {
                // Each step adds 0.25 rad, so a full cycle takes about 26 steps, roughly 1.3
                // seconds. The modulo keeps the phase within one turn.
                _waterTiles[i].times += 0.25f;
                _waterTiles[i].times %= 2 * Mathf.PI;
                var vector = _waterTiles[i].transform.localPosition;
                // Height swings between -0.2 and 0.2 around the grid plane.
                vector.y = Mathf.Sin(_waterTiles[i].times) * 0.2f;
                _waterTiles[i].transform.localPosition = vector;
                _waterTiles[i].material.color = ChangeColorInHeight(_waterTiles[i].material.color, vector.y);

            }
        }
    }

    class WaterTileData
    {
        public float times;
        public Transform transform;
        public Material material;
    }
}
