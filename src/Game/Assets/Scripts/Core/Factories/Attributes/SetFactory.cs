/*
 * Attributes that mark classes for the factory registry: SetFactory opts a class in, and each
 * SetFactoryPointer, which may repeat, maps a requested type and string key to that class.
 */
using System;

namespace Game.Assets.Scripts.Core.Factories.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SetFactory : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class SetFactoryPointer : Attribute
    {
        public Type Type { get; private set; }
        public string Pointer { get; private set; }

        public SetFactoryPointer(Type type, string pointer)
        {
            Type = type;
            Pointer = pointer;
        }
    }
}
