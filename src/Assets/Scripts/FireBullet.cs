/*
 * Spawns a projectile at the owner's position plus spawnOffset, allows one shot per quarter-second
 * cooldown, and counts each shot in the GameOver stats.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class FireBullet : MonoBehaviour
{
    public GameObject projectile;
    public Vector3 spawnOffset;
    public Vector3 relativePosition;
    public GameOver gameOver;
    private GameObject gm;



    // Start is called before the first frame update
    void Start()
    {
        gm = GameObject.Find("GameManager");
        gameOver = gm.GetComponent<GameOver>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool bulletOnCooldown = false;


    // fires bullets
    public void FireProjectile()
    {
        // The body sets bulletOnCooldown, so this runs at most once per call, and a call made
        // during cooldown does nothing.
        while (bulletOnCooldown == false)
        {
            Vector3 bulletSpawnPos = transform.position + spawnOffset;
            GameObject bullet = Instantiate(projectile, bulletSpawnPos, Quaternion.identity);

            bulletOnCooldown = true;
            StartCoroutine(BulletCooldown());
            gameOver.numBulletsFired++;
        }
    }

    // bullet cooldown
    IEnumerator BulletCooldown()
    {
        // WaitForSeconds uses scaled time, so while Time.timeScale is 0 the cooldown does not run
        // out.
        yield return new WaitForSeconds(0.25f);
        bulletOnCooldown = false;
    }


}
