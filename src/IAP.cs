/*
 * Groups store product constants into nested static classes by career, so code can name a product
 * as IAP.PastryChef.HalloweenPack.ProductID instead of repeating a literal. Each product class
 * carries four compile-time constants: a category from this file's own enum, a store product
 * identifier, a display name and a description string. For every PastryChef entry the identifier,
 * name and description equal the productID, productName and productTag of the matching item built
 * by IAPDatabase.CreatePestryChefItems, so the two lists have to be edited together.
 */
using UnityEngine;

public static class IAP
{
    /// <summary>
    /// Because it is declared inside IAP, ProductType here means this enum and not
    /// UnityEngine.Purchasing.ProductType, which IAPDatabase uses; its values are implicit:
    /// Consumable 0, NonConsumable 1, Subscription 2.
    /// </summary>
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>
    /// Holds twelve product classes, and every one of them is marked NonConsumable.
    /// </summary>
    public static class PastryChef
    {

        /// <summary>
        /// All members are const, so readers get the literal values compiled into their own code
        /// and never need an instance of these classes.
        /// </summary>
        public class AllPastries
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            public const string ProductID = "bbje_pc_dp_unlockall";
            public const string ProductName = "All Pastries Bundle";
            /// <summary>
            /// The description is an underscore-separated tag rather than prose, and it matches the
            /// productTag of the same item in IAPDatabase.
            /// </summary>
            public const string ProductDescription = "PastryChef_Everything_Pack";
        }

        public class HalloweenPack
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            public const string ProductID = "bbje_pc_dcp_04";
            public const string ProductName = "Halloween Pack";
            public const string ProductDescription = "Halloween_Pack";
        }

        public class RalvovikPack
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            public const string ProductID = "bbje_pc_dcp_01";
            public const string ProductName = "Ralvovik Pack";
            public const string ProductDescription = "Ralvovik_Pack";
        }

        public class PrincessPack
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            public const string ProductID = "bbje_pc_dcp_02";
            public const string ProductName = "Princess Pack";
            public const string ProductDescription = "Princess_Pack";
        }

        public class ChefToolsPack
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            public const string ProductID = "bbje_pc_eqp_01";
            public const string ProductName = "Chef Tools Pack";
            public const string ProductDescription = "Chef_Equipment_Pack";
        }

        public class FancyFlower
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            /// <summary>
            /// Some PastryChef identifiers are numeric strings while others are underscore names;
            /// both kinds are used as given, and IAPDatabase copies the same value into its Apple
            /// and Google store IDs.
            /// </summary>
            public const string ProductID = "1550804967";
            public const string ProductName = "Fancy Flower";
            public const string ProductDescription = "Fancy_Flower_Pack";
        }

        public class ChocolateWonder
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            public const string ProductID = "606930581";
            public const string ProductName = "Chocolate Wonder";
            public const string ProductDescription = "Chocolate_Wonder_Pack";
        }

        public class FabulousFashion
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            public const string ProductID = "986024623";
            public const string ProductName = "Fabulous Fashion";
            public const string ProductDescription = "Totally_Diva_Pack";
        }

        public class HolidayBundle
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            public const string ProductID = "bbje_pc_dcp_05";
            public const string ProductName = "Holiday Bundle";
            public const string ProductDescription = "Christmas_Pack";
        }

        public class PastryMania
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            public const string ProductID = "15515219";
            public const string ProductName = "Pastry Mania";
            public const string ProductDescription = "Free_Play_Pack";
        }

        public class ValentinesBundle
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            public const string ProductID = "63318382";
            public const string ProductName = "Valentine's Bundle";
            public const string ProductDescription = "VDay_Pack";
        }

        public class WinterWonderland
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            public const string ProductID = "bbje_pc_dcp_10";
            public const string ProductName = "Winter Wonderland";
            public const string ProductDescription = "Winter_Wonderland_Pack";
        }

    }

    /// <summary>
    /// Holds a single product class, PetMania, whose display name matches the PetVet item named
    /// "Pet Mania" in IAPDatabase.
    /// </summary>
    public static class PetVet
    {
        public class PetMania
        {
            public const ProductType ProductCategory = ProductType.NonConsumable;
            public const string ProductID = "";
            public const string ProductName = "Pet Mania";
            public const string ProductDescription = "Pet_Mania_Pack";
        }

        
    }

}
