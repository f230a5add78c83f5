/*
 * Writes power, ecosystem and resistance, each multiplied by the ship's matching bonus, into three
 * Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a ship's characteristics with its technologies' bonuses.
/// </summary>
public class Specs : MonoBehaviour
{
	[System.Serializable]
	public class UI
	{
		public Text Power;
		public Text Ecosystem;
		public Text Resistance;
	}

	public UI ui;

	public void InitSpecs(SpaceShip spaceShip)
	{
		// 0.## drops trailing zeros and rounds past two decimals: 10 times 1.25 shows 12.5.
		ui.Power.text = (spaceShip.Power * spaceShip.BonusPower).ToString("0.##");
		ui.Ecosystem.text = (spaceShip.Ecosystem * spaceShip.BonusEcosystem).ToString("0.##");
		ui.Resistance.text = (spaceShip.Resistance * spaceShip.BonusResistance).ToString("0.##");
	}
}
