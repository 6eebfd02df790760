/*
 * Each frame, fills the points, upgrade and income labels from the game's player, then loads
 * another scene when the game's state check returns -1 or 1.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI : MonoBehaviour
{
    public Text pointsText;
    public Text upgradeText;
    public Text incomeText;
    public IXLELIO.Game game;
    // Update is called once per frame
    void Update()
    {
        var player = game.GetPlayer(true);
        pointsText.text = "Points: " + player.points;
        upgradeText.text = player.UpgradeLevel() + " / 5";
        // Income level 2 displays (2 + 1) * 4 = 12, as "12 / 20".
        incomeText.text = (player.IncomeLevel() + 1) * 4 + " / 20";
        // Any other state value leaves the current scene loaded.
        switch(game.CheckState()) {
            case -1: SceneChanger.StaticSetScene(4); break;
            case 1: SceneChanger.StaticSetScene(3); break;
        }
    }
}
