/*
 * Drives a bullet-cam shot. The bullet flies forward at a speed set by the distance to the first
 * thing its forward ray hits. When that target is tagged Body, Head or Legs, time slows and the
 * attached camera moves through phases set by how much of that distance is left. On collision the
 * bullet stops, shows the explosion and detaches the camera; DestroyBullet then restores time
 * scale and removes both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet_Preset_Controller : MonoBehaviour
{

    public GameObject[] Extras;
    public GameObject Cam;
    public GameObject ChildBullet;
    public GameObject Explosion;
    public bool StartCam;
    public bool Rush;
    public bool CamCheck = true;
    public bool StopMovement = true;
    /// <summary>
    /// Distance to the target at the moment it was found; later raycasts are compared with this to
    /// find the phase.
    /// </summary>
    float Distance;
    /// <summary>
    /// The int Random.Range gives 0, 1 or 2, which picks a left, right or upward camera drift.
    /// </summary>
    int Hit_Effect;
    RaycastHit Hit;
    bool Cam_Move_Check;

    void Awake()
    {

    }

    void Start()
    {
        StartCoroutine(Bullet_Rush());

        Hit_Effect = Random.Range(0, 3);
    }

    IEnumerator Bullet_Rush()
    {
        yield return new WaitForSeconds(0.1f);
        Rush = true;
    }

    void Update()
    {
        // Casts along the bullet's own facing until a tagged target is found; that hit's Distance
        // sets bullet speed and the phase thresholds below.
        if (!StartCam && Physics.Raycast(transform.position, transform.forward, out Hit))
        {
            Debug.DrawLine(transform.position, Hit.transform.position);
            print(Hit.collider.gameObject.name);

            Distance = Hit.distance;
            if (Hit.collider.gameObject.tag == "Body" || Hit.collider.gameObject.tag == "Head" || Hit.collider.gameObject.tag == "Legs")
            {
                StartCam = true;
                // Drops to 5% speed as soon as a body part is in line.
                Time.timeScale = .05f;
            }
            else
            {
                Cam.SetActive(false);
                Destroy(gameObject, 5);
            }
        }

        if (StartCam && Physics.Raycast(transform.position, transform.forward, out Hit))
        {
            // With Distance 100: between 25 and 95 units left, time speeds up 0.025 per frame up
            // to 1 and motion blur is on. Under 25 left, time slows 0.05 per frame while above
            // 0.075, and the camera turns to the target and drifts.
            if (Hit.distance < (Distance * 95) / 100 && Hit.distance > (Distance * 25) / 100)
            {
                if (Time.timeScale < 1)
                {
                    Time.timeScale += .025f;
                }


                Cam.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = true;
            }
            else if (Hit.distance < (Distance * 25) / 100)
            {
                Rush = false;

                if (StopMovement)
                {
                    if (Time.timeScale > .075f)
                    {
                        Time.timeScale -= .05f;
                    }
                }
                
                Cam.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;
                Cam.transform.LookAt(Hit.collider.gameObject.transform.position);

                // Cam_Move_Check keeps the backward step of the camera to a single frame.
                if (!Cam_Move_Check)
                {
                    Cam.transform.Translate(Vector3.back * 3.5f * Time.deltaTime);
                    Cam_Move_Check = true;
                }

                if (StopMovement)
                {
                    switch (Hit_Effect)
                    {
                        case 0:
                            Cam.transform.Translate(Vector3.left * 5.5f * Time.deltaTime);
                            break;
                        case 1:
                            Cam.transform.Translate(Vector3.right * 5.5f * Time.deltaTime);
                            break;
                        case 2:
                            Cam.transform.Translate(Vector3.up * 2f * Time.deltaTime);
                            break;
                    }
                }
            }
        }
        if (StopMovement)
        {
            // Speed is half the initial distance per second, so at time scale 1 the flight takes
            // about 2 s.
            transform.Translate(Vector3.forward * Time.deltaTime * ((Distance * 50) / 100));
            ChildBullet.transform.Rotate(0, 0, -25);
        }
    }

    public IEnumerator DestroyBullet()
    {
        // WaitForSeconds counts scaled time, so the real delay grows while time is slowed.
        yield return new WaitForSeconds(4);

        Time.timeScale = 1;
        Destroy(this.gameObject);
        Destroy(Cam);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Turns off the box collider so later contacts through it don't run this again.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        Explosion.SetActive(true);
        ChildBullet.GetComponent<MeshRenderer>().enabled = false;
        StopMovement = false;
        // Unparented so the camera stays where it is after the bullet stops; DestroyBullet
        // destroys it on its own.
        Cam.transform.parent = null;
        StartCoroutine(DestroyBullet());
        print(collision.gameObject.tag);
        for (int i = 0; i <= Extras.Length - 1; i++)
        {
            Extras[i].SetActive(false);
        }
        if (StartCam)
        {
            Time.timeScale = .5f;
        }

    }
}
