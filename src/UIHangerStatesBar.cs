/*
 * Draws the hunger scale as three sliders that share one range, from the lowest Min to the highest
 * Max across all hunger states. Each slider is filled to the Max of its own state; for a 0 to 100
 * range where hunger ends at 60, the hunger slider sits at 60 percent.
 */
using System.Linq;
using LogicEngine;
using UnityEngine;
using UnityEngine.UI;

public class UIHangerStatesBar : MonoBehaviour
{
	public Slider StarvationSlider;
	public Slider HungerSlider;
	public Slider SatietySlider;

	void Awake()
	{
		int min = Dictionary.HungerStates.Min(state => state.Min);
		int max = Dictionary.HungerStates.Max(state => state.Max);
		
		HungerState starvation = Dictionary.HungerStates_Obj.Starvation;
		StarvationSlider.minValue = min;
		StarvationSlider.maxValue = max;
		StarvationSlider.value = starvation.Max;
		
		HungerState hunger = Dictionary.HungerStates_Obj.Hunger;
		HungerSlider.minValue = min;
		HungerSlider.maxValue = max;
		HungerSlider.value = hunger.Max;
		
		HungerState satiety = Dictionary.HungerStates_Obj.Nourishment;
		SatietySlider.minValue = min;
		SatietySlider.maxValue = max;
		SatietySlider.value = satiety.Max;
	}
}
