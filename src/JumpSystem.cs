/*
 * Moves the player between blocks along a circular arc. A ClickButtonEvent starts a jump toward
 * BlockManager's next block position. Update then advances x at a fixed speed and solves the
 * circle for y, and landing on a Block in OnCollisionEnter2D freezes the body and re-arms jumping.
 * canJump gates every jump and is cleared by boss battles and by game over. JumpOutBlock and
 * StandOnGround tell listeners when a jump starts and ends.
 */
using UnityEngine;
using System.Collections;

public class JumpSystem : MonoBehaviour 
{

    [SerializeField]
    private Vector3 _currPos;
    [SerializeField]
    private Vector3 _nextPos;

    private Vector2 OCenter;
    /// <summary>
    /// Horizontal speed in units per second.
    /// </summary>
    private int _speed = 20;
    public bool isJump = false; 
    public delegate void JumpOut();
    public delegate void OnGround();
    public event JumpOut JumpOutBlock;
    public event JumpOut StandOnGround;

    public BlockType _clickType;

    public Rigidbody2D _rigidBody;

    public bool canJump = true;

    private void Start()
    {
        AddEvent();

        _rigidBody = this.GetComponent<Rigidbody2D>();
        _currPos = transform.position;
    }

    private void AddEvent()
    {
        EventManager.Instance.AddListener<ClickButtonEvent>(JumpEvent);
        EventManager.Instance.AddListener<JoinBossBattle>(OnBossBattle);
        EventManager.Instance.AddListener<OutBossBattle>(OutBossBattle);
		EventManager.Instance.AddListener<GameOverEvent>(OnGameOver);
    }

    public void JumpEvent(ClickButtonEvent _event)
    {
        // A click is dropped while a jump is in progress or jumping is blocked.
        if (!canJump) return;
        _clickType = _event._blockType;
        canJump = false;
            _nextPos = Singleton<BlockManager>.Instance.GetNextBlockPos();
            // The arc's centre lies midway in x and 0.3 below the start, so the start point sits
            // on the circle above the centre.
            OCenter = new Vector2(_currPos.x + (_nextPos.x - _currPos.x) / 2f, _currPos.y - 0.3f);
            isJump = true;
            if (JumpOutBlock != null) JumpOutBlock();
            // While airborne the body is non-kinematic and unconstrained, so it can collide with
            // the landing block.
            _rigidBody.constraints = RigidbodyConstraints2D.None;
            _rigidBody.isKinematic = false;
    }

    void JumpButtonForDebug()
    {
        if (!Application.isEditor) return;
        if (Input.GetKeyDown(KeyCode.A))
        {
            EventManager.Instance.QueueEvent(new ClickButtonEvent(BlockType.Xtype));
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            EventManager.Instance.QueueEvent(new ClickButtonEvent(BlockType.Otype));
        }
    }

    bool CheckNextBlock( BlockType clickType, BlockType nextBlockType)
    {
        return clickType == nextBlockType;
    }

    void Update()
    {
        JumpButtonForDebug();
        if (isJump)
        {
            // Example: from (0,0) to (2,0) the centre is (1,-0.3) and the radius is about 1.044.
            // At x=1 the upper root gives y≈0.744, the top of the arc.
            if (transform.position.x < _nextPos.x)
            {
                float radius = Vector2.Distance(OCenter, _currPos);

                float x = OCenter.x;
                float y = OCenter.y;

                // Mathf.Min keeps a frame's step from passing the target x.
                float nextX = Mathf.Min(transform.position.x + _speed * Time.deltaTime, _nextPos.x);

                // Solves (Y−y)² = r² − (nextX−x)² as a quadratic in Y, with a=1.
                float nextY = CalculateEquality(1, -2f * y, y * y - radius * radius + Mathf.Pow((nextX - x), 2));

                transform.position = new Vector2(nextX, nextY);

                if (transform.position.x > _nextPos.x)
                    transform.SetX(_nextPos.x);
            }
        }
    }

    public float CalculateEquality(float a, float b, float c)
    {
        float delta = b * b - 4 * a * c;
        // When there is no real root, or only the single root of delta 0, the result is y=0.
        if (delta < 0) return 0;
        else if (delta > 0)
        {
            float x1 = (-b + Mathf.Sqrt(delta)) / 2 * a;
            float x2 = (-b - Mathf.Sqrt(delta)) / 2 * a;
            // Picks the upper root so the player travels over the top of the arc.
            if (x1 >= OCenter.y) return x1;
            else return x2;
        }
        return 0;
    }
   
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (!coll.gameObject.GetComponent<Block>()) return;
        // Freezing X and rotation keeps the player standing on the block.
        _rigidBody.constraints =RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;
        transform.eulerAngles = new Vector3(0, 0, 0);
        // Landing on a block that has a BossSpawner leaves canJump false, so jumping resumes only
        // after OutBossBattle.
        isJump = false;
        //Boss Battle  
        if(coll.gameObject.GetComponent<BossSpawner>()==null) 
        canJump = true;

        _rigidBody.velocity = Vector2.zero;
        _rigidBody.isKinematic = true;
        // Snaps x to the block's centre and stores that point as the start of the next arc.
        transform.position = new Vector2(coll.gameObject.transform.position.x, transform.position.y);
        _currPos = transform.position;

        if (StandOnGround != null) StandOnGround();
    }

    public void OnBossBattle(JoinBossBattle _event)
    {
        canJump = false;
    }

    public void OutBossBattle(OutBossBattle _event)
    {
        StartCoroutine(DelayToJumpAngain());
    }

    IEnumerator DelayToJumpAngain()
    {
        yield return new WaitForSeconds(1f);
        canJump = true;
    }

	public void OnGameOver(GameOverEvent _event)
	{
		canJump = false;
		// Turning kinematic off lets gravity pull the player down after game over.
		_rigidBody.isKinematic = false;
	}
}
