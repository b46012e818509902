using System;
using System.Collections.Generic;
using System.Linq;

namespace ToolManager.Model.Shapes
{
    /// <summary>
    /// The parameters a drawn shape stands for, so that clicking a shape selects them: a list of
    /// parameter types (a cutter's or holder's outline), one list parameter with the index of its
    /// entry (a milling holder segment), or the parameters of an assembly's parts.
    /// </summary>
    public class ShapeInput : IShapeInput
    {
        private readonly List<Type> types;
        private readonly int? index;
        private readonly bool isAssembly;

        public ShapeInput(params Type[] types)
        {
            this.types = (types ?? new Type[0]).ToList();
        }

        /// <summary>
        /// Entry <paramref name="index"/> of the list parameter <paramref name="type"/>.
        /// </summary>
        public ShapeInput(Type type, int index)
        {
            types = new List<Type> { type };
            this.index = index;
        }

        private ShapeInput(IEnumerable<Type> types, bool isAssembly)
        {
            this.types = types.ToList();
            this.isAssembly = isAssembly;
        }

        internal static ShapeInput ForAssembly(IEnumerable<Type> types) => new ShapeInput(types, true);

        public IEnumerable<(Type applicationTypeId, int exportTypeIndex)> Match(
            Func<List<Type>, IEnumerable<(Type applicationTypeId, int exportTypeIndex)>> cutterFunc,
            Func<Type, int, IEnumerable<(Type applicationTypeId, int exportTypeIndex)>> holderFunc,
            Func<List<Type>, IEnumerable<(Type applicationTypeId, int exportTypeIndex)>> assemblyFunc)
        {
            if (isAssembly)
                return assemblyFunc(types.ToList());
            if (index.HasValue)
                return holderFunc(types[0], index.Value);
            return cutterFunc(types.ToList());
        }

        public override string ToString() => index.HasValue ? $"{types[0].Name}[{index}]" : String.Join(", ", types.Select(t => t.Name));
    }
}
