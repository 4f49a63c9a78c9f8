// Plain stand-in for the outline renderer that cakeslice.Outline registers with: it keeps the list
// of outlines it would draw and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace cakeslice
{
    public class OutlineEffect : MonoBehaviour
    {
        public List<Outline> outlines = new List<Outline>();

        public void AddOutline(Outline outline)
        {
            if (!outlines.Contains(outline))
            {
                outlines.Add(outline);
            }
        }

        public void RemoveOutline(Outline outline)
        {
            outlines.Remove(outline);
        }
    }
}
