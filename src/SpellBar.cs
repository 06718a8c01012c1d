/*
 * Binds a row of buttons to the current player's spells, labelling each with the spell icon or
 * name and disabling buttons beyond the spell list. Cost refreshes enable only the buttons the
 * player can afford. A click starts the player's cast coroutine, or cancels casting when the same
 * button is clicked again mid-cast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpellBar : MonoBehaviour {

    private Player currentPlayer;
    private IEnumerator playerSpellCoroutine;
    Button[] buttons;
    int lastButtonClick = -1;

    void Awake () {
        buttons = GetComponentsInChildren<Button>();
        for (int i = 0; i < buttons.Length; i++)
        {
			// Copies the loop index so each listener captures its own button number rather than
			// the shared loop variable.
			int buttonIndex = i;
			buttons [i].onClick.AddListener (delegate {
				ButtonClicked (buttonIndex);
			});
		}
	}


    public void RefreshPlayer(Player player)
    {
        this.currentPlayer = player;
        int i = 0;
        // i carries over to the next loop, which clears and disables the remaining buttons.
        for (; i < buttons.Length && i < currentPlayer.Spells.Length; i++)
        {
            Spell spell = currentPlayer.Spells[i];
            var textComponent = buttons[i].GetComponentInChildren<Text>();
            if (textComponent != null)
            {
                // An icon replaces the text label; without one the spell name is shown.
                Image buttonImage = buttons[i].GetComponentInChildren<Image>();
                if (spell.Icon != null && buttonImage != null)
                {
                    buttonImage.sprite = spell.Icon;
                    buttonImage.color = Color.white;
                    textComponent.text = string.Empty;
                }
                else
                {
                    textComponent.text = spell.Name;
                }
            }

        }
        for(; i < buttons.Length; i++)
        {
            buttons[i].interactable = false;
            var textComponent = buttons[i].GetComponentInChildren<Text>();
            if(textComponent != null)
            {
                textComponent.text = string.Empty;
            }
        }
    }

    public void RefreshCost(Player pl)
    {
        for (int i = 0; i < buttons.Length && i < pl.Spells.Length; i++)
        {
            buttons[i].interactable = pl.stats >= pl.Spells[i].Cost;
        }
    }

    public void ButtonClicked(int buttonIdx)
    {
        // Any running cast coroutine is stopped before a new click is handled.
        if(playerSpellCoroutine != null)
        {
            StopCoroutine(playerSpellCoroutine);
        }
        if(currentPlayer != null && currentPlayer.PlayerState == Player.State.Casting && buttonIdx == lastButtonClick)
        {
            currentPlayer.StopCastSpell();
            return;
        }
        if (currentPlayer != null)
        {
            playerSpellCoroutine = currentPlayer.CastSpell(buttonIdx);
            StartCoroutine(playerSpellCoroutine);
            lastButtonClick = buttonIdx;
        }
    }

}
