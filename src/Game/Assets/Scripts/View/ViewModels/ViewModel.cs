/*
 * Base for view models built from JSON: the node's key becomes Id, which ToString also returns.
 */
using Game.Assets.Scripts.Core.Json;
using UnityEngine;

namespace Game.Assets.Scripts.View.ViewModels
{
    public class ViewModel : ChildrenContainer, IHasId
    {
        public string Id { get; private set; }

        public ViewModel(JsonData data)
        {
            Id = data.Key;
        }

        public override string ToString()
        {
            return Id;
        }
    }
}
