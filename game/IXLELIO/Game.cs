/*
 * Sets up a human left player and an AI-driven right player with mirrored waypoint routes, and
 * links each side to its castle health bar. Each frame it runs the AI and then both players.
 * Players call back into it to create and destroy unit visuals, find the opposing player and
 * damage castles, and CheckState reports the outcome.
 */
using IXLELIO.Ais;
using UnityEngine;

namespace IXLELIO
{
    public class Game : MonoBehaviour
    {
        Player p1;
        public Transform[] SpawnPoints;
        public Transform[] Waypoints;
        public GameObject[] unitPrefabs;
        public GameObject[] castles;
        public GameObject unitHolder;
        public Ai rightAi;

        Healthbar[] healthbars;

        // Start is called before the first frame update
        void Start()
        {
            p1 = new Player(0, this);
            // The right player's route is this one reversed, so for both players index 0 is their
            // own spawn and the last entry is the enemy spawn.
            p1.waypoints = new Vector2[] { SpawnPoints[0].position, Waypoints[0].position, Waypoints[1].position, SpawnPoints[1].position };

            // Index 0 is the left castle and index 1 the right, matching the team numbers
            // HitCastle receives.
            healthbars = new Healthbar[] { castles[0].GetComponentInChildren<Healthbar>(), castles[1].GetComponentInChildren<Healthbar>() };

            // This overwrites any Ai assigned in the inspector.
            rightAi = new RandomAi();
            rightAi.player = new Player(1, this);
            rightAi.player.waypoints = new Vector2[] { SpawnPoints[1].position, Waypoints[1].position, Waypoints[0].position, SpawnPoints[0].position };
        }

        public Player GetPlayer(bool firstPlayer = true)
        {
            if (firstPlayer)
                return p1;

            return rightAi.player;
        }

        public void SpawnUnit(int type)
        {
            p1.SpawnUnit(type);
        }

        public GameObject AddVisual(GameObject visual)
        {
            return Instantiate(visual);
        }

        public void HitCastle(int team, float damage)
        {
            healthbars[team].Health -= damage;
        }

        /// <summary>
        /// The right castle is checked first, so if both reach zero in the same frame the result is
        /// 1.
        /// </summary>
        public int CheckState()
        {
            // left player wins
            if (healthbars[1].Health <= 0)
            {
                return 1;
            }
            // right player wins
            else if (healthbars[0].Health <= 0)
            {
                return -1;
            }
            return 0;
        }

        public void RemoveVisual(GameObject visual)
        {
            Destroy(visual);
        }

        // Update is called once per frame
        void Update()
        {
            var p1 = GetPlayer();
            var p2 = GetPlayer(false);

            // The AI spawns before either player updates, so its new unit is handled in this
            // frame's update.
            rightAi.Update(p2, p1);

            p1.Update();
            p2.Update();
        }
    }
}
