/*
 * A lazily created singleton that maps a requested type plus a string key to a concrete class and
 * builds instances of that class. The map is filled once, on first access, by scanning this
 * assembly for classes marked SetFactory and reading each of their SetFactoryPointer attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Assets.Scripts.Core.Factories.Attributes;

namespace Game.Assets.Scripts.Core.Factories
{
    public class FactoryManager
    {
        private static FactoryManager instance;

        private readonly Dictionary<Tuple<Type, string>, Type> products = new Dictionary<Tuple<Type, string>, Type>();

        public static FactoryManager Instance
        {
            get { return instance ?? (instance = new FactoryManager()); }
        }

        private FactoryManager()
        {
            foreach (var type in typeof(FactoryManager).Assembly.GetTypes().Where(t => t.IsDefined(typeof(SetFactory), false)))
            {
                foreach (SetFactoryPointer pointer in type.GetCustomAttributes(typeof(SetFactoryPointer), false))
                {
                    // If two classes claim the same type and key, the one scanned last wins,
                    // without any error.
                    products[Tuple.Create(pointer.Type, pointer.Pointer)] = type;
                }
            }
        }

        public object Build(Type type, string pointer)
        {
            Type product;
            if (!products.TryGetValue(Tuple.Create(type, pointer), out product))
            {
                throw new ArgumentException("No factory for " + type + " \"" + pointer + "\"");
            }
            return Activator.CreateInstance(product);
        }
    }
}
