/*
 * Match takes one function per input kind: cutter and assembly functions take a list of types, and
 * the holder function takes a type and an index. Each function maps its data to pairs of
 * application type and export type index, and the result is such a sequence.
 */
using System;
using System.Collections.Generic;

namespace ToolManager.Model.Shapes
{
    public interface IShapeInput
    {
        IEnumerable<(Type applicationTypeId, int exportTypeIndex)> Match(
            Func<List<Type>, IEnumerable<(Type applicationTypeId, int exportTypeIndex)>> cutterFunc,
            Func<Type, int, IEnumerable<(Type applicationTypeId, int exportTypeIndex)>> holderFunc,
            Func<List<Type>, IEnumerable<(Type applicationTypeId, int exportTypeIndex)>> assemblyFunc);
    }
}
