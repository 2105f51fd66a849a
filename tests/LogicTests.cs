using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LogicEngine;
using Xunit;
using Xunit.Abstractions;

namespace GameTests
{
    public class LogicTests
    {
        private readonly ITestOutputHelper output;
        public LogicTests(ITestOutputHelper output) { this.output = output; }

        private static List<Ability> ShippedAbilities()
        {
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
            var found = new List<Ability>();
            var stack = new Stack<object>();
            foreach (var p in typeof(GameData).GetProperties(BindingFlags.Public | BindingFlags.Static))
                if (typeof(IList).IsAssignableFrom(p.PropertyType) && p.GetValue(null) is IList list)
                    stack.Push(list);
            while (stack.Count > 0)
            {
                object o = stack.Pop();
                if (o == null || !seen.Add(o)) continue;
                if (o is Ability a) found.Add(a);
                if (o is IEnumerable e && !(o is string))
                {
                    foreach (var x in e) if (x != null && !x.GetType().IsPrimitive && !(x is string)) stack.Push(x);
                    if (o.GetType().IsArray || o is IList) continue;
                }
                var t = o.GetType();
                if (t.IsPrimitive || t.IsEnum || o is string || t.Namespace == null || !(t.Namespace.StartsWith("LogicEngine") || t.Namespace.StartsWith("Cards"))) continue;
                for (var tt = t; tt != null; tt = tt.BaseType)
                    foreach (var f in tt.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        if (f.FieldType.IsPrimitive || f.FieldType.IsEnum) continue;
                        var v = f.GetValue(o);
                        if (v != null && !v.GetType().IsValueType) stack.Push(v);
                    }
            }
            return found;
        }

        [Fact]
        public void Explore()
        {
            GameBoot.Ensure();
            var abs = ShippedAbilities();
            foreach (var g in abs.GroupBy(a => a.Type?.EditorObjectName ?? "null").OrderBy(g => g.Key))
                output.WriteLine(g.Key + " " + g.Count() + " e.g. P=" + g.First().Power + " O=" + g.First().Object?.GetType().Name + " C=" + g.First().Chance);
        }
    }
}
