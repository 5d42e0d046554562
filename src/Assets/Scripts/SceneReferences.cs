/*
 * The first instance to wake becomes the static get. It then finds the gauges, card and effects
 * components by object name and sets the gauge sliders to their starting values.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SceneReferences : MonoBehaviour
{
    public static SceneReferences get;

    public Ressources ressources;
    public Main main;
    public EffectsManager effectsManager;


    void Awake()
    {

        if (SceneReferences.get == null)
        {

            SceneReferences.get = this;

        }
        // These names must match scene objects exactly, or the lookups fail.
        ressources = GameObject.Find("Gauges").GetComponent<Ressources>();

        main = GameObject.Find("card_1.0").GetComponent<Main>();

        effectsManager = GameObject.Find("Main").GetComponent<EffectsManager>();

        ressources.Init();

    }
}
