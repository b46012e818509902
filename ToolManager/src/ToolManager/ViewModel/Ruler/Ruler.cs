/*
 * Groups the render elements drawn for one tool parameter, keyed by its Type. A null element list
 * is replaced by a new empty list; otherwise the given list is kept, and Add writes into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Render;

namespace ToolManager.ViewModel.Ruler
{
    public class Ruler
    {
        public Ruler(Type parameterType, IList<IRulerRenderElement> elements = null)
        {
            if (elements == null)
            {
                RulerRenderElements = new List<IRulerRenderElement>();
            }
            else
            {
                RulerRenderElements = elements;
            }

            this.RulerParameter = parameterType;
        }


        public Type RulerParameter { get; }

        public IList<IRulerRenderElement> RulerRenderElements { get; private set; }

        public void Add(IRulerRenderElement element)
        {
            RulerRenderElements.Add(element);
        }

        /// <summary>
        /// Union drops duplicate elements and assigns a new list, replacing the earlier one.
        /// </summary>
        public void AddMany(IList<IRulerRenderElement> elements)
        {
            RulerRenderElements = RulerRenderElements.Union(elements).ToList();
        }
    }
}
