/*
 * Converts values between stored base units and the units picked for display, one pair of methods
 * per quantity. The stored units are Celsius, newton-metres, millimetres and kilonewtons. The
 * calculateDisplay methods turn a stored value into the display unit, and the calculateBackUp
 * methods turn a display value back. All of them read the shared static unit properties, so the
 * unit must be set before converting, and both directions must see the same setting. Any enum
 * value not listed falls to the default case and passes through unchanged.
 */
using System;


using System.Windows;
using System.Windows.Controls;

namespace toolmanager.Parameter
{
    static class Display
    {
      

        public static TEMPERATURE temperatureUnits { get; set; }
        public static TORQUE torqueUnits { get; set; }
         public static WAY wayUnits { get; set; }
         public static double wayToTicksFactor{get;set;}
         public static KFORCE kforceUnits { get; set; }
        public static SPEED speedUnits { get; set; }
        
        

         /// <summary>
         /// Power-of-ten exponent used to scale torque only. Display multiplies by 10^n and
         /// back-conversion divides by it.
         /// </summary>
         public static int forceMultiplikator{ get; set;}

        static Display()
        {
            // Starting at zero makes the scale factor 10^0 = 1, so torque is unscaled until a
            // caller sets the exponent.
            forceMultiplikator = 0;
        }

        /// <summary>
        /// Maps a Celsius value into the selected scale. Example: 100 with FAHRENHEIT gives
        /// 100*1.8+32 = 212.
        /// </summary>
        public static   double  calculateDisplayTemperature(double temperature)
        {
            switch (temperatureUnits)
            {
                case TEMPERATURE.KELVIN:
                    return temperature + 273.15;
                case TEMPERATURE.CELSIUS:
                    return temperature;
                case TEMPERATURE.REAUMUR:
                    return temperature*(0.8);
                case TEMPERATURE.FAHRENHEIT:
                    return (temperature*(1.8)+32);
                case TEMPERATURE.RANKINE:
                    return (temperature * (1.8) + 491.67);
                case TEMPERATURE.ROMER:
                    return (temperature *(21.0/40.0)+7.5);
                case TEMPERATURE.DELISLE:
                    // Delisle runs in the opposite direction from Celsius: 0 °C gives 150 and 100
                    // °C gives 0.
                    return ((100-temperature)*1.5);
                case TEMPERATURE.NEWTON:
                    return (temperature * 0.33);
                default:
                    return temperature;
            }
        }
        /// <summary>
        /// Inverse of calculateDisplayTemperature, so each case undoes its display formula.
        /// Example: 212 with FAHRENHEIT gives (212-32)/1.8 = 100.
        /// </summary>
        public static double calculateBackUpTemperature(double temperature)
        {
            switch (temperatureUnits)
            {
                case TEMPERATURE.KELVIN:
                    return temperature - 273.15;
                case TEMPERATURE.CELSIUS:
                    return temperature;
                case TEMPERATURE.REAUMUR:
                    return temperature / 0.8;
                case TEMPERATURE.FAHRENHEIT:
                    return ((temperature-32) / 1.8);
                case TEMPERATURE.RANKINE:
                    return ((temperature - 491.67)/(1.8));
                case TEMPERATURE.ROMER:
                    return ((temperature - 7.5)*40 / 21);
                case TEMPERATURE.DELISLE:
                    // Undoes (100-T)*1.5. Example: 150 gives 100-100 = 0 °C.
                    return (100-temperature/1.5);
                case TEMPERATURE.NEWTON:
                    return (temperature / 0.33);
                default:
                    return temperature;
            }
        }
        public static double calculateDisplayTorque(double torque)
        {

            // Scaling happens before the unit factor. Example: with exponent 3, 2 N·m becomes 2000
            // N·m before the switch.
            torque *= Math.Pow(10, forceMultiplikator);
            switch (torqueUnits)
            {
                case TORQUE.NEWTONMETER:
                    // Each unit rounds to its own number of decimals, but the back-conversion does
                    // not round. A displayed value therefore converts back to the rounded amount,
                    // not to the exact original.
                    return Math.Round(torque,2);
                case TORQUE.KILOGRAMFORCEMETER:
                    
                    return Math.Round((torque * 0.101972),3);
                case TORQUE.POUNDFORCEINCH:
                    return Math.Round((torque * 8.8507458),1);
                case TORQUE.POUNDFORCEFEET:
                    return Math.Round((torque * 0.7375621),2);
                case TORQUE.OUNCEFORCEINCH:
                    return Math.Round((torque * 141.61193),0);
                case TORQUE.OUNCEFORCEFEET:
                    return Math.Round((torque * 11.800994),1);
                case TORQUE.POUNDALINCH:
                    return Math.Round((torque * 284.76432),0);
                case TORQUE.POUNDALFEET:
                    return Math.Round((torque * 23.73036),1);
                case TORQUE.NEWTONCENTIMETER:
                    return Math.Round((torque * 100),0);
                default:
                    return torque;
            }
        }
        public static double calculateBackUpTorque(double torque)
        {
            // Division and the unit factor commute, so this step exactly reverses the scaling in
            // calculateDisplayTorque.
            torque /= Math.Pow(10, forceMultiplikator);
            switch (torqueUnits)
            {
                case TORQUE.NEWTONMETER:
                    return torque;
                case TORQUE.KILOGRAMFORCEMETER:
                    return (torque / 0.101972);
                case TORQUE.POUNDFORCEINCH:
                    return (torque / 8.8507458);
                case TORQUE.POUNDFORCEFEET:
                    return (torque / 0.7375621);
                case TORQUE.OUNCEFORCEINCH:
                    return (torque / 141.61193);
                case TORQUE.OUNCEFORCEFEET:
                    return (torque / 11.800994);
                case TORQUE.POUNDALINCH:
                    return (torque / 284.76432);
                case TORQUE.POUNDALFEET:
                    return (torque / 23.73036);
                case TORQUE.NEWTONCENTIMETER:
                    return (torque / 100);
                default:
                    return torque;
            }
        }
        
        public static double calculateDisplayWay(double value)
        {
            switch (wayUnits)
            {
                case WAY.MM:
                    return Math.Round(value,2);
                case WAY.INCH:
                    // Divides by 25.4 through its reciprocal and rounds to 3 decimals. Example:
                    // 25.4 mm gives 1.000 inch.
                    return Math.Round(value * 0.03937007874015748,3);
                default:
                    return value;
            }
        }
        public static double calculateBackUpWay(double value)
        {
            switch (wayUnits)
            {
                case WAY.MM:
                    return value;
                case WAY.INCH:
                    // Example: 2 inch gives 50.8 mm.
                    return (value*25.4);
                default:
                    return value;
            }
        }

        public static double calculateDisplaykForce(double value)
        {
            switch (kforceUnits)
            {
                case KFORCE.KILONEWTON:
                    return Math.Round(value,2);
                case KFORCE.KILOPOUND_FORCE:
                    // Kilonewtons are turned into newtons and then divided by newtons per
                    // pound-force, giving a whole number. Example: 1 kN gives 224.8, which rounds
                    // to 225.
                    return Math.Round((value * 1000/4.4482216152605),0);
                default:
                    return value;
            }
        }
        public static double calculateBackUpkForce(double value)
        {
            switch (kforceUnits)
            {
                case KFORCE.KILONEWTON:
                    return value;
                case KFORCE.KILOPOUND_FORCE:
                    // Example: 225 gives 225*4.448.../1000 ≈ 1.0008 kN, which shows the rounding
                    // loss from the display step.
                    return (value *4.4482216152605/1000);
                default:
                    return value;
            }
        }
    }
}
