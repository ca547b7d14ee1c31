using System.Collections;
using UnityEngine;

/// <summary>
/// A stick man's bow, and the component on the bow prefabs that holds each bow's stats and its
/// shop models (bowUI, arrowUI). The force vector a shot takes is the player's drag, which shoots
/// the other way, or for an enemy a direction in the bow's own frame (x forward) scaled by the
/// force. The arrow leaves at force × forceMultiplier units per second.
/// </summary>
public class BowScript : MonoBehaviour
{
    [Header("Bow prefab")]
    public float damage;
    public GameObject arrow;
    public bool isDoubleArrowDiscrete;
    public bool isDoubleArrowTogether;
    public bool isTrippleArrowDiscrete;
    public bool isTrippleArrowTogether;
    public GameObject bowUI;
    public GameObject arrowUI;

    [Header("Stick man's bow")]
    public StickMan stickMan;
    // Turns with the aim; the arrows leave from its position.
    public GameObject BowShaft;
    // The arrow on the string, hidden from the shot until the next BeginBowDraw.
    public GameObject arrowOnBow;
    public LineRenderer hintLine;
    public float forceMultiplier;
    public float maxForce;
    public float timeReload;
    // Angle between the arrows of a double or triple shot, and the delay between discrete ones.
    public float angleSpread;
    public float timeDiscrete;
    public bool drawingBow;
    public bool isInitial = true;
    public Vector3 startPos;
    // The enemy's aim: radians above the horizontal, and the force along x.
    public float angleAutoFire;
    public float forceAutoFire;

    /// <summary>
    /// Takes the stats and arrow of a bow prefab.
    /// </summary>
    public void SetBow(BowScript bowPrefab)
    {
        damage = bowPrefab.damage;
        arrow = bowPrefab.arrow;
        isDoubleArrowDiscrete = bowPrefab.isDoubleArrowDiscrete;
        isDoubleArrowTogether = bowPrefab.isDoubleArrowTogether;
        isTrippleArrowDiscrete = bowPrefab.isTrippleArrowDiscrete;
        isTrippleArrowTogether = bowPrefab.isTrippleArrowTogether;
    }

    float Facing()
    {
        return Mathf.Sign(stickMan.transform.localScale.x);
    }

    /// <summary>
    /// The world velocity of an arrow shot with this force. A player's drag is capped at maxForce.
    /// </summary>
    Vector2 Velocity(Vector3 force, bool isEnemy)
    {
        if (isEnemy)
        {
            return new Vector2(force.x * Facing(), force.y) * forceMultiplier;
        }
        return Vector2.ClampMagnitude(-force, maxForce) * forceMultiplier;
    }

    void Aim(Vector2 velocity)
    {
        BowShaft.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(velocity.y, velocity.x * Facing()) * Mathf.Rad2Deg);
    }

    /// <summary>
    /// The player drags: the bow turns against the drag and the hint line shows the start of the
    /// arrow's path (a longer one while the tutorial's super hint is on).
    /// </summary>
    public void ContinueBowDraw(Vector3 force, bool isEnemy)
    {
        Vector2 velocity = Velocity(force, isEnemy);
        Aim(velocity);
        int count = GameController.instance.isSpawnSuperHintFire == 1 ? 30 : 10;
        Vector3 start = BowShaft.transform.position;
        hintLine.gameObject.SetActive(true);
        hintLine.positionCount = count;
        for (int i = 0; i < count; i++)
        {
            float t = i * 0.05f;
            hintLine.SetPosition(i, start + new Vector3(velocity.x * t, velocity.y * t + 0.5f * Physics2D.gravity.y * t * t, 0));
        }
    }

    /// <summary>
    /// The enemy turns its bow along the direction while the force builds.
    /// </summary>
    public void EnemyContinueBowDraw(Vector3 direction, bool isEnemy, float force)
    {
        Aim(Velocity(direction, isEnemy));
    }

    /// <summary>
    /// Finds the angle and force that land an arrow on player 1. The angle is random between 10
    /// and 40 degrees, at least 5 degrees above the line to the target; the force then follows
    /// from the arrow's flight under gravity. A random shot (isRandom) misses: its force is 10 to
    /// 25 % off, too short or too long.
    /// </summary>
    public void CaculateAngleAndForceToTarget(bool isRandom)
    {
        // Player 1's body is gone while the revive panel is open: the last aim stays.
        if (Manager.instance.player1 == null)
            return;
        Vector3 from = BowShaft.transform.position;
        Vector3 to = Manager.instance.player1.transform.position;
        float dx = Mathf.Abs(to.x - from.x);
        float dy = to.y - from.y;
        float angle = Mathf.Max(Random.Range(10f, 40f) * Mathf.Deg2Rad, Mathf.Atan2(dy, dx) + 5f * Mathf.Deg2Rad);
        // With vx the horizontal speed, dy = dx tan(angle) - g dx² / (2 vx²).
        float vx = Mathf.Sqrt(-Physics2D.gravity.y * dx * dx / (2 * (dx * Mathf.Tan(angle) - dy)));
        angleAutoFire = angle;
        forceAutoFire = vx / forceMultiplier;
        if (isRandom)
        {
            forceAutoFire *= 1 + Random.Range(0.1f, 0.25f) * (Random.Range(0, 2) == 0 ? -1 : 1);
        }
    }

    /// <summary>
    /// Shoots one, two or three arrows with the bow's damage, or an enemy's own damage: "together"
    /// ones at once, angleSpread apart; "discrete" ones along the same path, timeDiscrete apart. A
    /// player's bow reloads by itself after timeReload and counts the shot for the missions; an
    /// enemy's reloads through its controller.
    /// </summary>
    public void FireArrow(Vector3 force, bool isEnemy)
    {
        drawingBow = false;
        ClearHintFire();
        Vector2 velocity = Velocity(force, isEnemy);
        int count = 1;
        if (isDoubleArrowDiscrete || isDoubleArrowTogether)
        {
            count = 2;
        }
        else if (isTrippleArrowDiscrete || isTrippleArrowTogether)
        {
            count = 3;
        }
        arrowOnBow.SetActive(false);
        stickMan.canFire = false;
        if (isDoubleArrowTogether || isTrippleArrowTogether)
        {
            for (int i = 0; i < count; i++)
            {
                float angle = (i - (count - 1) / 2f) * angleSpread;
                SpawnArrow(Quaternion.Euler(0, 0, angle) * velocity);
            }
        }
        else
        {
            StartCoroutine(FireDiscrete(velocity, count));
        }
        if (!isEnemy)
        {
            PlayerPrefs.SetInt("ArrowShootedCount", PlayerPrefs.GetInt("ArrowShootedCount") + 1);
            StartCoroutine(Reload());
        }
    }

    IEnumerator FireDiscrete(Vector2 velocity, int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (i > 0)
            {
                yield return new WaitForSeconds(timeDiscrete);
            }
            SpawnArrow(velocity);
        }
    }

    void SpawnArrow(Vector2 velocity)
    {
        GameObject newArrow = Instantiate(arrow, BowShaft.transform.position, Quaternion.identity);
        EnemyController enemy = stickMan as EnemyController;
        newArrow.GetComponent<ArrowScript>().OnFire(stickMan, enemy != null ? enemy.damage : damage, velocity);
    }

    IEnumerator Reload()
    {
        yield return new WaitForSeconds(timeReload);
        if (!stickMan.isDie)
        {
            BeginBowDraw(false);
            stickMan.stickManAnimation.stateStickMan = StateStickMan.Idle;
            stickMan.stickManAnimation.OnIdle();
        }
    }

    /// <summary>
    /// Puts the next arrow on the string.
    /// </summary>
    public void BeginBowDraw(bool drawing)
    {
        arrowOnBow.SetActive(true);
        stickMan.canFire = true;
        SetBeginFire(drawing, false);
    }

    /// <summary>
    /// Brings the bow back level, drawing or not, with or without the hint line.
    /// </summary>
    public void SetBeginFire(bool drawing, bool isHint)
    {
        drawingBow = drawing;
        BowShaft.transform.localRotation = Quaternion.identity;
        hintLine.gameObject.SetActive(isHint);
    }

    public void ClearHintFire()
    {
        hintLine.positionCount = 0;
        hintLine.gameObject.SetActive(false);
    }
}
