/*
 * Drives a hovering enemy that, while within 10 units of the player, bobs up and down, turns to
 * face the player and fires horizontal projectiles on a random timer. FixedUpdate runs all
 * per-step behaviour and counts down two timers. playDelay holds off the talk clip and the removal
 * of the dead body. randomShootTime schedules shootFireBall. Hurt is called on particle hits; it
 * lowers hitPoints and, at zero, starts the death sequence that FixedUpdate finishes by destroying
 * the object and spawning dropItem.
 */
using UnityEngine;

public class EnemyScript_FlyingDragon : MonoBehaviour
{
	   private bool isAlive = true;
    public int hitPoints;
    /// <summary>
    /// Start fills this with three clip names, and Hurt picks one with Random.Range(0, 3), which
    /// yields 0, 1 or 2.
    /// </summary>
    private string[] hitAnimations;
    private float playDelay;
    /// <summary>
    /// Bottom of the bob range; the top is this value plus yTravel.
    /// </summary>
    private float yStartPosition;
    public float yTravel;
    public float speed;
	   public Rigidbody2D fireball;
    private bool movingUp = true; 
    /// <summary>
    /// Starts at 0, so the first shot comes on the first step in which the player is near and
    /// alive.
    /// </summary>
    private float randomShootTime;
    private Transform playerTransform;
	   private PlayerControl playerControl; 
    private float distanceFromPlayer;
    private bool facingLeft;
    public GameObject dropItem;
    public AudioClip shoot;

    void Start()
    {    
        animation.Play("dragon_idle");
        hitAnimations = new string[]{
              "dragon_hit_front",
              "dragon_hit_right",
              "dragon_hit_left"};
        yStartPosition = transform.position.y;
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        playerControl = playerTransform.GetComponent<PlayerControl>();
    }

    void FixedUpdate()
    { 
        // Goes negative once a hit, bite or death clip has had its time, which lets the talk clip
        // or the removal take over.
        playDelay -= Time.deltaTime; 
        distanceFromPlayer = Vector3.Distance(transform.position, playerTransform.position);
        
        if(distanceFromPlayer < 10.0f && isAlive)
        {
            if(playDelay < 0.0f)
            {
                animation.Play("dragon_talk");
            }
            
            if(movingUp == true)
            {
                // Moves speed units per fixed step; for example, speed 0.02 and yTravel 1 give
                // about 50 steps up and 50 steps down.
                transform.position = new Vector3(transform.position.x, transform.position.y + speed, transform.position.z);
                if(transform.position.y >= yStartPosition + yTravel)
                {
                    movingUp = false;
                }
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - speed, transform.position.z);
                if(transform.position.y <= yStartPosition)
                {
                    movingUp = true;
                }
            }
            
            randomShootTime -= Time.deltaTime;
            
            if(randomShootTime <= 0 && playerControl.alive)
            {
                shootFireBall();
            }

        }
        
        // Removal waits for playDelay (1.05 s set by Hurt) so the die clip can play. Unity defers
        // Destroy to the end of the frame, so transform is still readable for the drop position.
        if(isAlive == false && playDelay <= 0.0f)
        {
            Destroy(gameObject);
            enabled = false;
            if(dropItem != null)
            {
                Instantiate(dropItem, new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), Quaternion.Euler(new Vector3(0, 0, 0)));
            }
        }
        
        // facingLeft makes each turn happen once; 270 and 90 degrees about y face the model left
        // and right. Equal x leaves the facing as it is.
        if(transform.position.x > playerTransform.position.x && facingLeft == false)
        {
            facingLeft = true;
            transform.localRotation = Quaternion.Euler(new Vector3(0, 270, 0));
        }
        if (transform.position.x < playerTransform.position.x && facingLeft == true)
        {
            facingLeft = false;
            transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        
    }
    
    void OnParticleCollision(GameObject other)
    {
        Hurt();
    }
    
    void OnTriggerEnter(Collider col)
    {
        // Only a collider with exactly this name kills the player.
        if(col.name.CompareTo("Player3dColider") == 0)
        {
            playerControl.kill ();
        }
    }
    
    public void Hurt()
    {
        if(isAlive == true)
        { 
            // Runs only while alive, so hits after death change nothing.
            hitPoints--;
            if(hitPoints > 0)
            {
                int hitAni = Random.Range(0, hitAnimations.Length);
                animation.Play(hitAnimations[hitAni]);
                playDelay = 0.8f;
            }
            else
            {
                animation.Play("dragon_die");
                playDelay = 1.05f;
                isAlive = false;
                // Switches every CircleCollider2D on this object from trigger to non-trigger
                // collider.
                CircleCollider2D[] colliders = GetComponents<CircleCollider2D>();
                foreach (CircleCollider2D c in colliders)
                {
                    c.isTrigger = false;
                }
            }
        }
    }
    
    public void shootFireBall()
    {
        AudioSource.PlayClipAtPoint (shoot, transform.position, 0.5f);
        // Fires left when the dragon is right of the player and fires right otherwise, including
        // at equal x. Each bullet spawns 0.2 above the dragon, moves 2 units per second and is
        // destroyed after 10 s.
        if(transform.position.x > playerTransform.position.x)
        {
            var bullet = Instantiate(fireball, new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z), Quaternion.Euler(new Vector3(0, 0, -90))) as Rigidbody2D;
            bullet.velocity = new Vector2(-2.0f, 0.0f);
            Destroy(bullet.gameObject, 10.0f);
        }
        else
        {
            var bullet = Instantiate(fireball, new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z), Quaternion.Euler(new Vector3(0, 0, -90))) as Rigidbody2D;
            bullet.velocity = new Vector2(2.0f, 0.0f);
            Destroy(bullet.gameObject, 10.0f);
        }

        animation.Play ("dragon_bite");
        playDelay = 1.0f;
        // This is the integer overload, so the next shot comes 0 to 4 whole seconds later; a
        // result of 0 fires again on the next step.
        randomShootTime = Random.Range(0, 5);
    }
}
