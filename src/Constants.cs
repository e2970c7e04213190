/*
 * Global static settings, plus two career enumerations whose members share the integer values 0
 * and 1.
 */
using UnityEngine;

public static class Constants {

        public enum Career {
            PastryChef = 0,
            PetVet = 1,
        }
        public enum eCareer
        {
            PASTRY = 0,
            VET = 1,
        }

        public static bool nonProductionBuild = false;
        public static bool skipSplashScreen = false;
        public static bool gameRunning = false;
        public static bool hasAddedChartboostDelegate = false;
        public static int maxNumberOfStarsPerProduct = 4;

}
