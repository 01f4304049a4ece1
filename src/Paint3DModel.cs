/*
 * Shows and hides a model by scaling and fading it with a lazily built tween, playing the
 * animator's default state when it appears. It also pushes painted textures into its materials,
 * either by shader property name on the two assigned materials or by material slot index on every
 * child renderer.
 */
using System;
using UnityEngine;

public class Paint3DModel : MonoBehaviour
{
    public Material Material;
    public Material Material2;
    float _animationIndex;
    Animator _animator;
    PotaTween _tween;

    public string DefaultAnimation = "Appear";

    public Animator Animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }
            return _animator;
        }
    }
    public PotaTween Tween
    {
        get
        {
            if (_tween == null)
            {
                // Built once, on first access: the target scale is the localScale at that moment,
                // and the fade drives the alpha of the "_Color" property.
                _tween = PotaTween.Create(gameObject, "Appear")
                    .SetScale(Vector3.zero, transform.localScale, false)
                    .SetAlpha(0, 1, false, "_Color")
                    .SetDuration(0.3f);
            }
            return _tween;
        }
    }
    public void SetActive(bool active)
    {
        if (active)
        {
            gameObject.SetActive(true);
            // Stopping first makes a repeated show restart the tween from the beginning.
            Tween.Stop();
            Tween.Play();
            Animator.Play(DefaultAnimation);
        }
        else
        {
            Tween.Stop();
            // Plays the tween backwards and deactivates the object only in the completion
            // callback, so the shrink and fade stay visible.
            Tween.Reverse(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }
    public void SetTexture(Texture tex, string propName)
    {
        // A material lacking the property is skipped silently; Material2 is optional, while
        // Material must be assigned.
        if (Material.HasProperty(propName))
        {
            Material.SetTexture(propName, tex);
        }
        if (Material2 != null && Material2.HasProperty(propName))
        {
            Material2.SetTexture(propName, tex);
        }
    }

    public void SetTexture(Texture tex, int layer)
    {
        var renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            // Only renderers with a slot at index layer are changed; for example, layer 1 needs at
            // least two materials. Editing sharedMaterials changes every object using that
            // material.
            if (renderers[i].sharedMaterials.Length > 0 && renderers[i].sharedMaterials.Length > layer)
            {
                if (renderers[i].sharedMaterials[layer] != null)
                {
                    renderers[i].sharedMaterials[layer].mainTexture = tex;
                }
            }
        }
    }
}
