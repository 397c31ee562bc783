/*
 * Drives the Pong ball through its Rigidbody2D. start launches it horizontally, GameReset
 * recenters it and launches it vertically, and pause and resume save and restore its velocity.
 * While Pong.instance reports in game, each physics step spins the ball and raises its speed
 * toward a cap. Trigger contacts, told apart by object name, bounce it off paddles and walls; a
 * side-wall hit scores for the other player, flashes that side's overlay, and stops the ball once
 * the score reaches the maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour
{
    private const float maxSpeed = 26.0f;
    private const float maxAngle = 30.0f;

    private Vector2 pausedVelocity;
    private Rigidbody2D rb;
    public GameObject blueOverlay;
    public GameObject redOverlay;

    private float speed = 4.0f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        rb.velocity = Vector2.zero;
    }

    public void start()
    {
        // Integer Random.Range(0, 2) returns 0 or 1, so left and right are equally likely.
        rb.velocity = new Vector2(Random.Range(0, 2) != 1 ? -1 : 1, 0) * speed;
    }

    public void pause()
    {

        pausedVelocity = rb.velocity;

        rb.velocity = Vector2.zero;

    }

    public void resume() 
    {
        rb.velocity = pausedVelocity;
    }

    public void GameReset()
    {
        Debug.Log("球体重置位置");
        rb.velocity = Vector2.zero;
        transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        speed = 4.0f;
        rb.velocity = new Vector2(0,Random.Range(0, 2) != 1 ? -1 : 1) * speed;
    }

    private void FixedUpdate()
    {
        if (!Pong.instance.IsIngame())
        {
            return;
        }

       // Turns by half a degree per unit of speed each step, clockwise while moving right and
       // counterclockwise while moving left.
       transform.Rotate(new Vector3(0f, 0f, -Mathf.Sign(rb.velocity.x) * (speed / 2.0f)));

        //increase speed
        if (speed < maxSpeed)
        {
            // At 0.02 per physics step, going from 4 to the cap of 26 takes about 1100 steps; a
            // zero velocity normalizes to zero, so a stopped ball stays still.
            speed += 0.02f;
            rb.velocity = rb.velocity.normalized * speed;
        }
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (!Pong.instance.IsIngame())
        {
            return;
        }

        if (collision.gameObject.name == "BluePaddle" || collision.gameObject.name == "RedPaddle")
        {

            float y = transform.localPosition.y - collision.transform.localPosition.y;
            // Maps the hit offset to a factor: a hit a quarter paddle height above center gives
            // 0.5, so 15 degrees and a direction near (0.97, 0.26).
            float bounceFactor = y / (Paddle.height / 2);
            
            float angle = maxAngle * bounceFactor;
            
            Vector2 dir = Vector2.right;
            dir = Rotate(dir, angle);

            //if hits blue paddle then go to right
            if (collision.gameObject.name == "BluePaddle")
            {
                // Only the horizontal sign is forced; the vertical part from the hit offset is
                // kept.
                dir.x = Mathf.Abs(dir.x);
            }
            
            else //if hits red paddle then got to left
            {
                dir.x = -Mathf.Abs(dir.x);
            }

            rb.velocity = dir * speed;

            AudioManager.Instance.playSound("ponginterface");


        }

        else if (collision.gameObject.name == "TopBottomWall")
        {

            rb.velocity = new Vector2(rb.velocity.x, -rb.velocity.y);

            AudioManager.Instance.playSound("ponginterface");
        }

        else if (collision.gameObject.name == "BlueWall")
        {
            // Forcing x positive rather than negating it guarantees the ball heads away from this
            // wall.
            rb.velocity = new Vector2(Mathf.Abs(rb.velocity.x), rb.velocity.y);

            Pong.instance.scoreSystem.incrementRedScore();

            if (Pong.instance.scoreSystem.getRedScore() == Pong.instance.scoreSystem.getMaxScore())
            {


                Pong.instance.Win(CYF.Player.RED, 2);

                this.pause();

            }

            jjAction.Add(blueOverlay, new jjAction.Blueprint[] { jjAction.Sequence(new jjAction.Blueprint[] {
                        jjAction.FadeInImage(0.25f, jjAction.EaseType.Pow3).setRepeatType(jjAction.RepeatType.FinitePingPong).setRepetitions(1).addParam("resetStartAlpha", true)
                    }) });


            AudioManager.Instance.playSound("ponghit");



        }

        else if (collision.gameObject.name == "RedWall")
        {
            rb.velocity = new Vector2(-Mathf.Abs(rb.velocity.x), rb.velocity.y);

            Pong.instance.scoreSystem.incrementBlueScore();

            if (Pong.instance.scoreSystem.getBlueScore() == Pong.instance.scoreSystem.getMaxScore())
            {

                Pong.instance.Win(CYF.Player.BLUE, 2);

                this.pause();

            }

            jjAction.Add(redOverlay, new jjAction.Blueprint[] { jjAction.Sequence(new jjAction.Blueprint[] {
                        jjAction.FadeInImage(0.25f, jjAction.EaseType.Pow3).setRepeatType(jjAction.RepeatType.FinitePingPong).setRepetitions(1).addParam("resetStartAlpha", true)
                    }) });


            AudioManager.Instance.playSound("ponghit");



        }     

    }

    public static Vector2 Rotate(Vector2 v, float degrees)
    {
        // Standard 2D rotation; positive degrees turn counterclockwise, so (1, 0) rotated by 90
        // gives (0, 1).
        float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

        float tx = v.x;
        float ty = v.y;
        v.x = cos * tx - sin * ty;
        v.y = sin * tx + cos * ty;
        return v;
    }


}
