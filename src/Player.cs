/*
 * Drives a player ball in 2D physics and applies its lives and timed power-ups. Each physics step,
 * FixedUpdate sets the horizontal velocity from touches on uiCamera objects named left, right or
 * up, and from arrow keys or W when running in the Windows editor. A jump is allowed only while
 * isGrounded is true, and landing collisions set it again. Falling onto the bottom or touching an
 * enemy costs a life and respawns the ball on a random platformParent, or ends the game. Triggers
 * score stars through Scoring and start power-ups, and stopTimer ends each power-up after 7
 * seconds. The boostPower flag blocks input and damage while boost moves the ball with force.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Horizontal speed for the current physics step; it is reset to zero each FixedUpdate, so
    /// releasing all input stops sideways motion.
    /// </summary>
    private float moveVelocity;
    public static Player _instance;
    public int Force;

    private Transform cheat;
    public bool boostPower = false;
    public bool invinsiblePower = false;
    public bool hideEnemyBallPower = false;
    public GameObject[] enemyBalls; 
    
    private bool moveLeft,moveRight;
    private RaycastHit hit;
    
    
    /// <summary>
    /// Cleared when a jump starts and set again by collisions tagged platform, Platform2 or
    /// bouncyPlatform, which allows one jump per landing.
    /// </summary>
    private bool isGrounded = true;

    public float thrust;
    public float speed;
    public float jump;

    /// <summary>
    /// A hit at 2 drops to 1 and makes the ball larger, a hit at 1 ends the game, and a hit above 2
    /// only decrements; for example 3 becomes 2, then 1, then game over.
    /// </summary>
    public int life = 2;
    public Scoring _score;
    public tk2dTextMesh lifeText;
    public bool magnetPower = false;
    /// <summary>
    /// Index 0 is the normal material and index 1 is the boost material, so at least two entries
    /// are required.
    /// </summary>
    public PhysicsMaterial2D[] ballMat;

    public GameObject hitFxObj;
    public GameObject scoreFxObj;

    public Camera uiCamera;
    public AudioSource pointsSound, powerUpSound;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        
    }
    
	void Update ()
    {
	
	}

    /// <summary>
    /// Clears boost, shield and hide flags but not magnetPower. At least one platformParent must
    /// exist, because Random.Range(0, 0) returns 0 and indexing an empty array throws.
    /// </summary>
    public void setupGame()
    {
        GetComponent<CircleCollider2D>().sharedMaterial = ballMat[0];
        
        GameObject[] platforms = GameObject.FindGameObjectsWithTag("platformParent");

        int i = Random.Range(0, platforms.Length);

        transform.position = platforms[i].transform.position + new Vector3(-2.5f, 4, 0);

        boostPower              = false;
        invinsiblePower         = false;
        hideEnemyBallPower      = false;
        
        lifeText.text           = life.ToString();
    }

    void FixedUpdate()
    {
        moveVelocity = 0f;

        if(!boostPower)
        {
            foreach(var touch in Input.touches)
            {
                // Physics.Raycast is the 3D query, so the on-screen buttons need 3D colliders;
                // when several touches hit buttons, the later touch's direction wins.
                Ray ray = uiCamera.ScreenPointToRay(touch.position);

                if(Physics.Raycast(ray, out hit))
                {
                    if(hit.transform.name == "left")
                    {
                        moveVelocity = -speed;
                    }
                    else if(hit.transform.name == "right")
                    {
                        moveVelocity = speed;
                    }
                    else if(hit.transform.name == "up")
                    {
                        if(isGrounded)
                        {
                            // Only the vertical component is replaced, so sideways momentum
                            // carries through the jump.
                            GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, jump);
                            isGrounded = false;    
                        }
                    }
                }
            }    
        }

        // Right is checked after left, so holding both keys moves right; keys override a touch
        // direction only when pressed.
        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            if(!boostPower)
            {
                if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
                {
                    if(isGrounded)
                    {
                        GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, jump);
                        isGrounded = false;    
                    }   
                }     


                if(Input.GetKey(KeyCode.LeftArrow))
                {
                    moveVelocity = -speed;
                }
                if(Input.GetKey(KeyCode.RightArrow))
                {
                    moveVelocity = speed;    
                } 
            } 
        }

        // During boost the velocity is left to physics, so the diagonal force and bouncy material
        // keep the ball moving.
        if(!boostPower)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(moveVelocity, GetComponent<Rigidbody2D>().velocity.y);    
        }
        
    }


    void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "platform" || col.gameObject.tag == "Platform2")
        {
            isGrounded = true;
        }
        else if(col.gameObject.tag == "bouncyPlatform")
        {
            Debug.Log("bouncyyy");
            isGrounded = true;
            // Fixed at 35 regardless of jump, so the bounce height does not depend on the extra
            // bounce power-up.
            GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 35);
        }
        else if(col.gameObject.tag == "bottom")
        {
            // The bottom costs a life even while the shield is on, unlike enemy contact below;
            // boost blocks both.
            if(gameObject.tag == "player" && !boostPower)
            {
                if(life == 2)
                {
                    GameObject[] platforms = GameObject.FindGameObjectsWithTag("platformParent");

                    int i = Random.Range(0, platforms.Length);

                    transform.position = platforms[i].transform.position + new Vector3(-2.5f, 4, 0);
                    
                    // Only the drop from 2 to 1 enlarges the ball; the life > 2 branch respawns
                    // without resizing.
                    changeBallSize("large");
                    
                    life                    = 1;
                    lifeText.text           = "1";

                    Handheld.Vibrate();
                }
                else if(life == 1)
                {   
                    Handheld.Vibrate();
                    
                    gameOver();
                }
                else if(life > 2)
                {
                    life                    = life - 1;
                    lifeText.text           = life.ToString();
                    
                    GameObject[] platforms  = GameObject.FindGameObjectsWithTag("platformParent");
                    
                    int i = Random.Range(0, platforms.Length);

                    transform.position = platforms[i].transform.position + new Vector3(-2.5f, 4, 0);
                }
            }
        }
        else if(col.gameObject.tag == "enemy" && gameObject.tag == "player" && !boostPower && !invinsiblePower)
        {
            if(life == 2)
            {
                GameObject[] platforms  = GameObject.FindGameObjectsWithTag("platformParent");

                int i                   = Random.Range(0, platforms.Length);

                transform.position      = platforms[i].transform.position + new Vector3(-2.5f, 4, 0);
                
                changeBallSize("large");
                
                life                    = 1;
                lifeText.text           = "1";
                
                Handheld.Vibrate();
            }
            else if(life == 1)
            {   
                Handheld.Vibrate();

                gameOver();
            }
            else if(life > 2)
            {
                life                    = life - 1;
                lifeText.text           = life.ToString();
                
                GameObject[] platforms  = GameObject.FindGameObjectsWithTag("platformParent");
                
                int i = Random.Range(0, platforms.Length);

                transform.position = platforms[i].transform.position + new Vector3(-2.5f, 4, 0);
            }
            
        }
        
        
    }

    void gameOver()
    {
        // A zero timeScale halts physics and scaled WaitForSeconds, so pending power-up timers
        // also pause.
        Time.timeScale = 0;

        cameraShake.Shake(0.25f, 4f);
    }

    /// <summary>
    /// Same effect as touching a magnet pickup, but without the hit effect or deactivating a pickup
    /// object.
    /// </summary>
    public void getMagnetPowerUp()
    {
        if(PlayerPrefs.GetString("Sounds") == "On")
        {
            powerUpSound.Play();    
        }
       
        
        magnetPower = true;

        transform.GetChild(0).gameObject.SetActive(true);

        StartCoroutine(stopTimer("magnet"));
    }

    public void getBoostPowerUp()
    {
        if(PlayerPrefs.GetString("Sounds") == "On")
        {
            powerUpSound.Play();   
        }
        boostPower = true;

        boostPowerUp(true);
    }

    public void getShieldPowerUp()
    {
        if(PlayerPrefs.GetString("Sounds") == "On")
        {
            powerUpSound.Play();    
        }
        
        invinsiblePowerUp(true);

        StartCoroutine(stopTimer("shield"));
    }

    /// <summary>
    /// Set for 0.2 seconds after a star scores, so further star triggers in that window are
    /// ignored.
    /// </summary>
    bool isColliding;
    void OnTriggerEnter2D(Collider2D col)
    {   
        if(col.gameObject.tag == "star")
        {
            // Stars touched while the magnet is on are skipped entirely by this handler.
            if(!magnetPower && !isColliding)
            {
                isColliding = true;
                StartCoroutine(isColldingBool());

                Instantiate(hitFxObj, col.transform.position, col.transform.rotation);
                Instantiate(scoreFxObj, col.transform.position, col.transform.rotation);

                col.GetComponent<stars>().changePlatformColor();

                if(PlayerPrefs.GetString("Sounds") == "On")
                {   
                    pointsSound.Play();    
                }
                
                col.GetComponent<stars>().hideStar();
                // Adds 100 or 200 points, saves the total and advances the level's star count.
                _score.updatePoints();
            }
                       
        }
         else if(col.gameObject.tag == "magnetPowerUp")
         {
            Instantiate(hitFxObj, col.transform.position, col.transform.rotation);

            if(PlayerPrefs.GetString("Sounds") == "On")
            {
                powerUpSound.Play();
            }
            magnetPower = true;

            transform.GetChild(0).gameObject.SetActive(true);

            // Pickups are deactivated, not destroyed.
            col.gameObject.SetActive(false);

            StartCoroutine(stopTimer("magnet"));
         }
         else if(col.gameObject.tag == "boostPowerUp")
         {
             Instantiate(hitFxObj, col.transform.position, col.transform.rotation);

             if(PlayerPrefs.GetString("Sounds") == "On")
            {
                powerUpSound.Play();
            }
             
             col.gameObject.SetActive(false);

             boostPower = true;
             boostPowerUp(true);
         }
         else if(col.gameObject.tag == "bouncePowerUp")
         {
            Instantiate(hitFxObj, col.transform.position, col.transform.rotation);

            if(PlayerPrefs.GetString("Sounds") == "On")
            {
                powerUpSound.Play();
            }
             col.gameObject.SetActive(false);
             extraBouncePower(true);

             StartCoroutine(stopTimer("bounce"));
         }
         else if(col.gameObject.tag == "shieldPowerUp")
         {
             Instantiate(hitFxObj, col.transform.position, col.transform.rotation);

             if(PlayerPrefs.GetString("Sounds") == "On")
            {
                powerUpSound.Play();
            }
             col.gameObject.SetActive(false);

             invinsiblePowerUp(true);

             StartCoroutine(stopTimer("shield"));
         }
         else if(col.gameObject.tag == "lifePowerUp")
         {   
             Instantiate(hitFxObj, col.transform.position, col.transform.rotation);

             if(PlayerPrefs.GetString("Sounds") == "On")
            {
                powerUpSound.Play();
            }

             col.gameObject.SetActive(false);

             // Sets life to 2 rather than adding one, so at life 1 it restores 2 and at 2 it has
             // no effect.
             extraLife();
         }
    }

    IEnumerator isColldingBool()
    {
        yield return new WaitForSeconds(0.2f);

        isColliding = false;
    }

    void extraLife()
    {
        life = 2;

        lifeText.text = "2";
    }

    /// <summary>
    /// Unknown size strings leave the scale unchanged.
    /// </summary>
    void changeBallSize(string size)
    {
        if(size == "small")
        {
            gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        }
        else if(size == "normal")
        {
             gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if(size == "large")
        {
            gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
        }
    }

    void boostPowerUp(bool flag)
    {
        if(flag) //on
        {
            boostPower = true;

            // Gravity is turned off and velocity is zeroed first, so the single AddForce push
            // fully sets the boost direction.
            GetComponent<CircleCollider2D>().sharedMaterial = ballMat[1];

            GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            GetComponent<Rigidbody2D>().gravityScale = 0;

            // The integer max is exclusive, giving 0 to 3, one per diagonal; for example, Force
            // 300 with rand 2 pushes (-300, 300), up and to the left.
            int rand = Random.Range(0,4);

            if(rand == 0)
            {
                gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(-Force, -Force));
            }
            else if(rand == 1)
            {
                gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(Force, -Force));
            }
            else if(rand == 2)
            {
                gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(-Force, Force));
            }
            else if(rand == 3)
            {
                gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(Force, Force));
            }

            StartCoroutine(stopTimer("boost"));
        }
        else
        {
            boostPower = false;
            // Ending boost resets gravityScale to 5 and respawns the ball on a random
            // platformParent.
            GetComponent<CircleCollider2D>().sharedMaterial = ballMat[0];

            GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            GetComponent<Rigidbody2D>().gravityScale = 5;

            GameObject[] platforms = GameObject.FindGameObjectsWithTag("platformParent");

            int i = Random.Range(0, platforms.Length);

            transform.position = platforms[i].transform.position + new Vector3(-2.5f, 4, 0);
        }
    }

    void invinsiblePowerUp(bool flag)
    {
        if(flag)//on
        {
            invinsiblePower = true;

            // Child 1 is the shield visual, hidden again by the shield branch of stopTimer.
            transform.GetChild(1).gameObject.SetActive(true);

            StartCoroutine(stopTimer("shield"));
        }
        else
        {
            invinsiblePower = false;
        }
    }

    void hideEnemyBallPowerUp(bool flag)
    {
        if(flag) // on
        {
            hideEnemyBallPower = true;

            for(int i=0; i<enemyBalls.Length; i++)
            {
                enemyBalls[i].SetActive(false);
            }
        }
        else // off
        {
            hideEnemyBallPower = false;

            for(int i=0; i<enemyBalls.Length; i++)
            {
                enemyBalls[i].SetActive(true);
            }
        }
    }

    void extraBouncePower(bool flag)
    {
        if(flag)//on
        {
            // 35 while active, otherwise 25, whatever jump was set to before.
            jump = 35f;
        }
        else
        {
            jump = 25f;
        }
    }

    IEnumerator stopTimer(string name)
    {
        // Each branch waits 7 seconds of scaled time; an unrecognised name ends at once with no
        // effect.
        if(name == "boost")
        {
            yield return new WaitForSeconds(7f);
            
            boostPowerUp(false);
        }
         else if(name == "magnet")
        {
            yield return new WaitForSeconds(7f);
            
            magnetPower = false;

            transform.GetChild(0).gameObject.SetActive(false);
        }
        else if(name == "bounce")
        {
            yield return new WaitForSeconds(7f); 

            // Bounce shows no child; the magnet field stays while the magnet runs.
            transform.GetChild(0).gameObject.SetActive(magnetPower);

            extraBouncePower(false);
        }
        else if(name == "shield")
        {
            yield return new WaitForSeconds(7f); 

            // The shield visual is hidden before the flag is cleared.
            transform.GetChild(1).gameObject.SetActive(false);

            invinsiblePowerUp(false);
        }
    }

}
