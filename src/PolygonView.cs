/*
 * Draws a radar-style shape from up to three UIPolygon layers, indexed as fill, border and radius.
 * Draw(SkillSet) turns each skill's percentage into a radius value of at least 0.25 and hands the
 * values to the general Draw. That overload closes the value list and redraws each enabled layer,
 * and Update then redraws the active layers every frame. The colour and thickness setters require
 * one entry per active layer.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class PolygonView : MonoBehaviour
{
    [SerializeField]
    private List<UIPolygon> polygons;
    
    [SerializeField]
    private Animator animator;

    public void Draw(SkillSet skillset)
    {
        Draw(skillset.Skills.Count, CorrectSkillSetPercentage(skillset), 0, true, true, false);
    }

    public void Draw(int sides, List<float> values = null, float value = 0f, bool drawfill = true, bool drawBorder = true, bool drawRadius = false)
    {
        if (values != null && sides != values.Count)
        {
            Debug.LogError("The number of sides and values are not the same.");
            return;
        }
        if (values == null)
        {
            values = new List<float>();
            for (var i = 0; i < sides; i++)
            {
                values.Add(value);
            }
        }

        // At this point the list holds exactly sides entries, so the first value is appended to
        // close the outline: five sides yield six values, the last equal to the first. A caller's
        // own list is extended in place.
        if (values.Count != sides + 1)
        {
            values.Add(values[0]);
        }

        for (var i = 0; i < polygons.Count; i++)
        {
            polygons[i].gameObject.SetActive(false);
            // Every layer is hidden first; layer 0 reappears for drawfill, 1 for drawBorder and 2
            // for drawRadius, each drawn with a rotation argument of 270.
            if (i == 0 && drawfill || i == 1 && drawBorder || i == 2 && drawRadius)
            {
                var polygon = polygons[i];
                polygon.gameObject.SetActive(true);
                polygon.DrawPolygon(sides, values.ToArray(), 270f);
                polygon.Redraw();
            }
        }
    }

    private void Update()
    {
        foreach (var polygon in polygons)
        {
            if (polygon.gameObject.activeSelf)
            {
                polygon.Redraw();
            }
        }
    }

    public void SetPolygonColor(List<Color> colors)
    {
        if (colors.Count != polygons.Count(p => p.gameObject.activeSelf))
        {
            Debugger.LogError("Colors and polygons count mistmach.");
            return;
        }
        for (int i = 0; i < polygons.Count; i++)
        {
            if (polygons[i].gameObject.activeSelf)
            {
                polygons[i].color = colors[i];
                polygons[i].Redraw();
            }
        }
    }

    public void SetPolygonThickness(List<float> thickness)
    {
        if (thickness.Count != polygons.Count(p => p.gameObject.activeSelf))
        {
            Debugger.LogError("Thickness and polygons count mistmach.");
            return;
        }
        for (int i = 0; i < polygons.Count; i++)
        {
            if (polygons[i].gameObject.activeSelf)
            {
                polygons[i].thickness = thickness[i];
                polygons[i].Redraw();
            }
        }
    }

    public void Blink()
    {
        animator.Play("Blink", 0, 0);
    }

    public void DisableAnimator()
    {
        animator.enabled = false;
        // Only the fill layer's alpha drops to 0.5; the animator is disabled first so it cannot
        // write the colour back.
        polygons[0].color = new Color(polygons[0].color.r, polygons[0].color.g, polygons[0].color.b, 0.5f);
    }

    private List<float> CorrectSkillSetPercentage(SkillSet skillset)
    {
        float Corrector = 0.25f;
        var correctedInts = skillset.Skills.Select(skill => skill.GetPercentage()).ToList();
				
        for (int i = 0; i < correctedInts.Count; i++)
        {
            // Maps each percentage p to 0.25 + 0.75p: 0 becomes 0.25, 0.5 becomes 0.625, and 1
            // stays 1.
            correctedInts[i] = Corrector + correctedInts[i] * (1 - Corrector);
        }
				
        return correctedInts;
    }

}
