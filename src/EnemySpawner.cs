/*
 * Spawns an enemy whenever a countdown runs out, then shortens the countdown by 5% down to a floor
 * of 60. Each spawn gets a random side, type, hit points and a speed that rises as the delay
 * shrinks. LoadSprites runs last, after Type is set.
 */
using System.Globalization;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject EnemyTemplate;

    private float m_fEnemyDelay = 200;
    private float m_fEnemyCounter = 200;

    public void Awake()
    {
        // ENEMY_FREQUENCY is counted in 60 fps frames and defaults to 200.
        m_fEnemyDelay = m_fEnemyCounter = float.Parse(SkinManager.GetVar("ENEMY_FREQUENCY") ?? "200.0", CultureInfo.InvariantCulture);
    }

    public void Update()
    {
        if (PopupManager.IsShowing()) return;

        // The countdown drops by one per 60 fps frame, and by at most 1 even on a long frame.
        m_fEnemyCounter -= Mathf.Clamp01(Time.smoothDeltaTime*60f);

        if (m_fEnemyCounter < 0)
        {
            m_fEnemyCounter = m_fEnemyDelay;

            // Integer Range(0,3) yields 0, 1 or 2, so two spawns in three start at y = -10 and
            // move right.
            bool right = UnityEngine.Random.Range(0, 3) >= 1;
            float enemyOffset = SkinManager.HasVar("ENEMY_OFFSET") ? float.Parse(SkinManager.GetVar("ENEMY_OFFSET"), CultureInfo.InvariantCulture) : 0;
            float randomOffset = (0.5f - UnityEngine.Random.Range(0.0f, 1.0f));

            GameObject enemyObj =
                Instantiate(EnemyTemplate,
                            new Vector3(enemyOffset + randomOffset,
                                        right ? -10 : 10, randomOffset),
                            Quaternion.identity);

            Enemy enemyScript = enemyObj.GetComponent<Enemy>();
            enemyScript.MovesRight = right;
            enemyScript.Type = UnityEngine.Random.Range(1, 4);
            // Types 1, 2 and 3 get 2, 1 and 3 hit points.
            enemyScript.HitPoints = enemyScript.Type == 1 ? 2 : enemyScript.Type == 2 ? 1 : 3;
            float speedMultiplier = float.Parse(SkinManager.GetVar("ENEMY_SPEED_MULTIPLIER") ?? "1.0", CultureInfo.InvariantCulture);
            // With a delay of 200 the base speed is 0.008–0.015 per frame. Type 2 doubles it and
            // type 3 halves it, and faster spawning also means faster enemies.
            enemyScript.Speed = (enemyScript.Type == 2
                                     ? 2
                                     : enemyScript.Type == 3
                                           ? 0.5f
                                           : 1)*
                                Random.Range(1.6f/m_fEnemyDelay, 3.0f/m_fEnemyDelay)*speedMultiplier;

            enemyScript.LoadSprites();

            // For example, 200 becomes 190, then 180.5, and so on down to 60.
            m_fEnemyDelay = Mathf.Clamp(m_fEnemyDelay - m_fEnemyDelay/20, 60, m_fEnemyDelay);
        }
    }
}
