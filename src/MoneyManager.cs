/*
 * Shows the player's money and adds amounts to it through GameManger, saving each change; doAwake
 * must run before onSetMoney.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyManager : MonoBehaviour
{
    GameManger gameManger;

    public Text textMoneyCount;
    public void doAwake(GameManger gameManger)
    {
        this.gameManger = gameManger;
        textMoneyCount.text = gameManger.Money.ToString();
    }

    public void onSetMoney(int money)
    {
        // money is a delta; a negative value subtracts.
        gameManger.Money += money;
        gameManger.SetMoney();

        textMoneyCount.text = gameManger.Money.ToString();
    }
}
