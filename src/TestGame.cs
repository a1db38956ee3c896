/*
 * When isTest is ticked, Start overwrites global progress: large coin and gem totals, tutorial
 * step 10, stage key 75 and three stars in every key_star entry.
 */
using UnityEngine;
// test
public class TestGame : MonoBehaviour
{
    public bool isTest;
    // Start is called before the first frame update
    void Start()
    {
        if (isTest)
        {
            GameManager.totalCoin = 1000000;
            GameManager.totalGem = 10000;
            GameManager.Tutorial = 10;
            GameManager.key_stage = 75;
            for (int i = 0; i < GameManager.key_star.Length; i++)
            {
                GameManager.key_star[i] = 3;
            }
        }
        
    }
}
