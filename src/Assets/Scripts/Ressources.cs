/*
 * Holds four gauge values and mirrors them onto UI sliders. The Change methods only adjust the
 * numbers, so UpdateValue must be called afterwards to animate the sliders to the new values.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class Ressources : MonoBehaviour
{
   [Header("Gauge")]
   public Slider mentalHealthSlider;
   public Slider oxygenSlider;
   public Slider orientationSlider;
   public Slider temperatureSlider;

   public float mentalHealth = 35;
   public float oxygen = 35;
   public float temperature = 35;
   public float orientation = 35;

   /// <summary>
   /// Sets the sliders instantly, with no tween. It reads the values through SceneReferences.get,
   /// so that must already be assigned.
   /// </summary>
   public void Init()
       {
        mentalHealthSlider.value = SceneReferences.get.ressources.mentalHealth;
        oxygenSlider.value = SceneReferences.get.ressources.oxygen;
        orientationSlider.value = SceneReferences.get.ressources.orientation;
        temperatureSlider.value = SceneReferences.get.ressources.temperature;
    }

    public void UpdateValue()
    {
        // Completing and removing the previous gauge tweens first stops rapid updates from
        // stacking. Each slider then eases to its value over half a second.
        DOTween.Kill("tweengauge", true);
        mentalHealthSlider.DOValue(SceneReferences.get.ressources.mentalHealth, 0.5f, false).SetEase(Ease.OutCubic).SetId("tweengauge");
        oxygenSlider.DOValue(SceneReferences.get.ressources.oxygen, 0.5f, false).SetEase(Ease.OutCubic).SetId("tweengauge");
        orientationSlider.DOValue(SceneReferences.get.ressources.orientation, 0.5f, false).SetEase(Ease.OutCubic).SetId("tweengauge");
        temperatureSlider.DOValue(SceneReferences.get.ressources.temperature, 0.5f, false).SetEase(Ease.OutCubic).SetId("tweengauge");
    }

    /// <summary>
    /// Adds a signed delta with no clamping here; the slider's own range limits what is shown.
    /// </summary>
    public void ChangeMentalHealth(float value)
    {
        mentalHealth += value;
    }
     public void ChangeOxygen(float value)
    {
        oxygen += value;
    }
    public void ChangeOrientation(float value)
    {
        orientation += value;
    }
    public void ChangeTemperature(float value)
    {
        temperature += value;
    }

}
