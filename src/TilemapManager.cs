/*
 * Places an animated water ripple tile at a random cell every 1.5 seconds and clears each one 2.4
 * seconds after it was placed, so usually one or two ripples show at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class TilemapManager : MonoBehaviour
{
    [SerializeField] private Tilemap tilemapLayer;
    public AnimatedTile waterRipple;
  
    /// <summary>
    /// Runs for as long as this component is active, because the loop has no exit.
    /// </summary>
    IEnumerator SetTiles(){
        while (true){
            RandomRipplePlacement();
            yield return new WaitForSeconds(1.5f);
        }
    }

    /// <summary>
    /// If the same cell is picked again within 2.4 seconds, this earlier removal also clears the
    /// newer ripple.
    /// </summary>
    IEnumerator RemoveTile(Vector3Int pos){
        yield return new WaitForSeconds(2.4f);
        tilemapLayer.SetTile(pos, null);

    }
    
   
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SetTiles());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void RandomRipplePlacement(){
        // The integer Random.Range leaves out its upper bound, so X falls between 32 and 63.
        int randomX = Random.Range(32, 64);
        int randomY = Random.Range(-7, -26); 

        Vector3Int vectorPos = new Vector3Int(randomX, randomY, 0);

        tilemapLayer.SetTile(vectorPos, waterRipple);
        StartCoroutine(RemoveTile(vectorPos));
    }

}
