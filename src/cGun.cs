/*
 * Spawns a bullet at the aim point when Shoot is called, no faster than the firing interval.
 */
using UnityEngine;

public class cGun : MonoBehaviour
{
    [SerializeField]
    Transform owner;
    [SerializeField]
    Transform aim;
    [SerializeField]
    GameObject bulletPrefab;
    [SerializeField]
    float firingInterval = 0.1f;
    float currentTime;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Shoot()
    {
        if (aim && bulletPrefab && Time.time - currentTime > firingInterval)
        {
            currentTime = Time.time;
            GameObject tmp_bullet = Instantiate(bulletPrefab, aim.position, aim.rotation, null );  
            // The bullet gets no parent and is told its owner.
            tmp_bullet.GetComponent<Lorvevo.cBullet>()?.Init(owner, 10f, false);
            

        }

    }
}
