/*
 * Animates a stream of randomly chosen sprites over a water base. Each element is spawned at the
 * right edge at scale 0, grows while drifting left, shrinks once past the left edge, and is
 * destroyed when its scale reaches 0. Start fills the sprite list, computes the left edge and
 * seeds six full-size elements. Update moves the elements and spawns a new one when a random
 * countdown ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class sewerWaterScript : MonoBehaviour
{
    public Sprite WaterElement1, WaterElement2, WaterElement3,WaterElement4, WaterElement5;
    Transform waterBase;

    List<Sprite> sprites;
    List<GameObject> waterElements;

    List<GameObject> elementsToBeDestroyed;

    float deleteBorder;
    float timer;

    // Start is called before the first frame update
    void Start()
    {
        
        waterBase = transform.Find("waterBaseForeground");

        
        sprites = new List<Sprite>();
        waterElements = new List<GameObject>();
        elementsToBeDestroyed = new List<GameObject>();

        sprites.Add(WaterElement1);
        sprites.Add(WaterElement2);
        sprites.Add(WaterElement3);
        sprites.Add(WaterElement4);
        sprites.Add(WaterElement5);

        // Left edge of the water base in world x, e.g. x 10 and width 8 give 6.
        deleteBorder = transform.position.x - (waterBase.GetComponent<SpriteRenderer>().bounds.size.x / 2);


        // The int overload of Random.Range excludes the maximum, so this is a whole number of
        // seconds from 10 to 19.
        timer = Random.Range(10, 20);

        createRandomWaterInitalElements();
    }

    // Update is called once per frame
    void Update()
    {
        foreach (GameObject go in waterElements) {
            if (go.transform.localScale.x < 1f) {
                if (go.transform.position.x > deleteBorder) {
                    // Grows by a fifth of deltaTime, so a new element takes about five seconds to
                    // reach full size.
                    go.transform.localScale += new Vector3(Time.deltaTime / 5, Time.deltaTime / 5, Time.deltaTime / 5);
                }
            }
            go.transform.Translate(new Vector3(-1 * Time.deltaTime, 0, 0));

            
            if (go.transform.position.x < deleteBorder && go.transform.localScale.x >= 0) {
                go.transform.localScale -= new Vector3(Time.deltaTime / 5, Time.deltaTime / 5, Time.deltaTime / 5);
            } else if (go.transform.position.x < deleteBorder && go.transform.localScale.x <= 0) {
                elementsToBeDestroyed.Add(go);
            }
        }

        // Removal happens after the loop because a List may not change while foreach walks it.
        foreach (GameObject go in elementsToBeDestroyed) {
            waterElements.Remove(go);
            Destroy(go);
        }

        elementsToBeDestroyed.Clear();



        if (timer < 0) {
            timer = Random.Range(10, 20);
            createRandomWaterElement();
        }

        timer -= Time.deltaTime;
    }

    void createRandomWaterInitalElements() {
        Vector3 baseBounds = waterBase.GetComponent<SpriteRenderer>().bounds.size;
        for (int i = 0; i < 6; i++) {
            GameObject go = createRandomWaterElement();
            // Initial elements are scattered across the whole width and set to full size, so the
            // stream looks already running.
            go.transform.position += new Vector3(Random.Range(-baseBounds.x / 2, baseBounds.x / 2), 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    GameObject createRandomWaterElement() {
        GameObject go = new GameObject("waterElement");
        go.AddComponent<SpriteRenderer>();
        go.GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Count)];

        Vector3 position = transform.position;
        position += new Vector3(waterBase.GetComponent<SpriteRenderer>().bounds.size.x / 2, Random.Range(-2f, 2f), 0);

        go.transform.position = position;
        go.transform.localScale = new Vector3(0, 0, 0);

        go.GetComponent<SpriteRenderer>().sortingLayerName = "InfrontOfPlayer";
        go.GetComponent<SpriteRenderer>().sortingOrder = 3;
        go.transform.SetParent(transform);
        
        waterElements.Add(go);
        return go;
    }
}
