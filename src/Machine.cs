/*
 * The slot machine of SlotmachineGui: its spin button, green when the player has the coins for a
 * spin and gray when not, the spinning state, and the won character shown when it stops. The
 * timing of a spin is SlotmachineGui's.
 */
using UnityEngine;
using UnityEngine.UI;

public class Machine : MonoBehaviour
{
    public Button spinButton;
    public Image spinButtonBackground;
    public Animator animator;
    public GameObject result;
    public Image resultImage;
    public Text resultText;

    public void SetEnoughCoins()
    {
        spinButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonGreen);
    }

    public void SetNotEnoughCoins()
    {
        spinButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonGray);
    }

    public void StartSpinning()
    {
        result.SetActive(false);
        animator.SetBool("Spinning", true);
    }

    public void StopSpinning()
    {
        animator.SetBool("Spinning", false);
    }

    public void ShowResult(CharacterId character)
    {
        resultImage.sprite = Resources.Load<Sprite>(Database.Instance.GetBallPrefab(character).spriteResourceName);
        resultText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Character.Name." + character);
        result.SetActive(true);
    }
}
