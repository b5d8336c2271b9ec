/*
 * Tiles a wall sprite over this object's sprite bounds while working in the editor. Whenever the
 * object is selected, it destroys the tiles it generated before and builds new child tiles, so the
 * grid follows any resize.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BackgroundSewerWallScript : MonoBehaviour
{
    public Sprite backgroundSprite;
    public Material diffuseMaterial;
    public List<GameObject> backgrounds = new List<GameObject>();

    private SpriteRenderer sr;
    private float width;
    private float height;

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }


    void OnDrawGizmosSelected()
    {
        sr = GetComponent<SpriteRenderer>();
        width = sr.bounds.size.x;
        height = sr.bounds.size.y;

        removeOldBackgroundElements();
        generateBackgroundElements();
    }

    private void removeOldBackgroundElements()
    {
        foreach(GameObject go in backgrounds)
        {
            DestroyImmediate(go);
        }

        backgrounds.Clear();
    }

    private void generateBackgroundElements()
    {
        float scaleX;
        float scaleY;
        Vector2 next = new Vector2(transform.position.x - width/2, transform.position.y + height/2);
        // The (int) cast applies before the division, and the <= adds one more row. For example,
        // height 16 gives rows 0, 1 and 2, each placed 8 units lower than the one before.
        for (int h = 0; h <= (int)height/8; h++)
        {
            // Places whole 8-unit tiles left to right, starting from the top-left corner of the
            // bounds.
            for (int w = 0; w < (int)width/8; w++)
            {
                // Dividing by this object's scale cancels the parent scaling, so each tile keeps
                // its own size.
                scaleX = 1 / transform.localScale.x;
                scaleY = 1 / transform.localScale.y;
                backgrounds.Add(generateElement("BackgroundSprite", next, h, new Vector3(scaleX, scaleY, 1)));
                next = new Vector2(next.x + 8, next.y);
            }
            // The last tile in each row is squeezed to fill the leftover width. For example, width
            // 20 gives two whole tiles and then one at x scale 4/8 = 0.5.
            scaleX = width % 8 / 8 / transform.localScale.x;
            scaleY = 1 / transform.localScale.y;
            backgrounds.Add(generateElement("BackgroundSprite", next, h, new Vector3(scaleX, scaleY, 1)));
            next = new Vector2(transform.position.x - width / 2, next.y - 8);
        }
    }

    private GameObject generateElement(string type, Vector3 pos, int layerAlignment, Vector3 scale)
    {
        GameObject go = new GameObject();
        go.name = type;
        // Each tile goes on the FacadesLocked layer and the Background sorting layer, using the
        // shared material.
        go.layer = LayerMask.NameToLayer("FacadesLocked");
        go.transform.SetParent(transform);
        go.transform.position = pos;
        go.transform.localScale = scale;

        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = backgroundSprite;
        sr.sortingLayerName = "Background";
        sr.sortingOrder = 0; 
        sr.sharedMaterial = diffuseMaterial;


        return go;
    }
}
