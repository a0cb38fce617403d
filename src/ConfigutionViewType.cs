/*
 * Shows a card kind: its string form becomes the localized text term, and its integer value picks
 * the ribbon sprite.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfigutionViewType : MonoBehaviour
{
	public LanguageTextMeshProUGUIManager KindCardText;
	public List<Sprite> ListRibonKindOfEnemy;
	public Image TitleKindEnemy;

	public void SetUpView(IECharacterCard kindCard)
	{
		KindCardText.SetTerm($"{kindCard}");
		// The sprite list must be ordered by the kind's integer values, and a value past the
		// list's end throws.
		TitleKindEnemy.sprite = ListRibonKindOfEnemy[(int) kindCard];
	}
}
