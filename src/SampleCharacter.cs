/*
 * One character in the character select grid: its ball picture, a cap coloured by whether the
 * player owns it or plays with it, and a selection mark. The begin animation shows the ball after
 * the start machine's drop and tells onCreatedCharacter; the end animation takes the ball away.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SampleCharacter : MonoBehaviour, ISelectHandler
{
    public Image ballImage;
    public Image capImage;
    public GameObject selectedMark;
    public float endAnimationTime = 1f;

    [HideInInspector]
    public CharacterId id;

    public Action<CharacterId> onSelected = (a) => { };
    public Action<CharacterId> onCreatedCharacter = (a) => { };

    public void SetBallSprite(string spriteName, CharacterId id)
    {
        this.id = id;
        ballImage.sprite = Resources.Load<Sprite>(spriteName);
    }

    public void SetCapColor(bool owned, bool used)
    {
        ColorType color = used ? ColorType.ButtonGreen : (owned ? ColorType.ButtonYellow : ColorType.ButtonGray);
        capImage.color = Database.Instance.GetColor(color);
    }

    public void Selected(bool selected)
    {
        selectedMark.SetActive(selected);
    }

    public void Initialize()
    {
        StopAllCoroutines();
        ballImage.gameObject.SetActive(false);
    }

    public void StartBeginAnimation(float delay)
    {
        StartCoroutine(BeginAnimation(delay));
    }

    IEnumerator BeginAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);
        ballImage.gameObject.SetActive(true);
        onCreatedCharacter(id);
    }

    public void StartEndAnimation(bool quick = false)
    {
        StopAllCoroutines();
        StartCoroutine(EndAnimation(quick ? 0f : endAnimationTime));
    }

    IEnumerator EndAnimation(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        ballImage.gameObject.SetActive(false);
    }

    public void OnSelect(BaseEventData eventData)
    {
        onSelected(id);
    }
}
