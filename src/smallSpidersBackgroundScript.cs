/*
 * Spawns 50 spider prefab instances at random points within this object's sprite bounds and
 * jitters each one every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class smallSpidersBackgroundScript : MonoBehaviour
{
    public Sprite spiderSprite;

    public GameObject spiderPrefab;

    List<GameObject> spiderList;

    float width;
    float height;

    // Start is called before the first frame update
    void Start()
    {
        spiderList = new List<GameObject>();

        width = GetComponent<SpriteRenderer>().bounds.size.x;
        height = GetComponent<SpriteRenderer>().bounds.size.y;

        for (int i = 0; i < 50; i++) {
            // Instances are created without a parent, so they are not children of this object.
            GameObject spider = Instantiate(spiderPrefab);
            Vector3 position = transform.position;
            position.x += Random.Range(-width / 2, width / 2);
            position.y += Random.Range(-height / 2, height / 2);
            spider.transform.position = position;
            spiderList.Add(spider);
        }
    }

    // Update is called once per frame
    void Update()
    {
        foreach (GameObject spider in spiderList) {
            // A fresh random velocity of up to 4 units per second on each axis every frame gives
            // the crawling jitter.
            spider.transform.position += new Vector3(Random.Range(-4f, 4f), Random.Range(-4f, 4f), 0) * Time.deltaTime;
        }
    }
}
