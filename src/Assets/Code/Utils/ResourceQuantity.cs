/*
 * Pairs a resource type with a tonnage. The full constructor also copies the starting tons into
 * InitialTons, while the empty constructor leaves every property at its default.
 */
using Assets.Code.Model;
using UnityEngine;

namespace Assets.Code.Utils
{
    public class ResourceQuantity
    {
        public ResourceQuantity(ResourceType resourceType, int tons)
        {
            ResourceType = resourceType;
            Tons = tons;
            InitialTons = tons;
        }

        public ResourceQuantity()
        {
        }
        public ResourceType ResourceType { get; set; }
        public int Tons { get; set; }
        public int InitialTons { get; set; }
    }

    
}
