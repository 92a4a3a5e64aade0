#region Using Directives

using System;
using System.IO;
using System.Text;
using System.Data;
using System.Reflection;
using System.Drawing;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Utilities;
using NanoProject.Resources;

#endregion

namespace NanoProject
{
	/// <summary>
	/// The configuration for a NanoLC project
	/// </summary>
    public sealed class NanoConfig
	{
        /// <summary>
        /// Minium required firmware revision
        /// </summary>
        public static readonly int MinRequiredFW_MajorRev = 1;
        public static readonly int MinRequiredFW_MinorRev = 2;

        /// <summary>
        /// Real-Time clock options
        /// </summary>
        public enum RunTimeLocales : byte
        {
            /// <summary>
            /// M/D/Y HH:MM:SS, 12-hour
            /// </summary>
            UnitedStates,
            /// <summary>
            /// D.M.Y HH:MM:SS, 24-hour
            /// </summary>
            European,
            /// <summary>
            /// Y-M-D HH:MM:SS, 24-hour
            /// </summary>
            International,
        };

        /// <summary>
        /// Real-Time clock options
        /// </summary>
        public enum DaylightSavingsOptions:byte
        {
            /// <summary>
            /// No Daylight Savings Time
            /// </summary>
            None,
            /// <summary>
            /// U.S. Daylight Savings rules
            /// </summary>
            UnitedStates,
            /// <summary>
            /// EU Daylight Savings rules
            /// </summary>
            European,
        }


        /// <summary>
        /// Real-Time Fault mode
        /// </summary>
        public enum FaultOptions:byte
        {
            /// <summary>
            /// Fault on condition
            /// </summary>
            Fault,
            /// <summary>
            /// Warning on condition
            /// </summary>
            Warning,
            /// <summary>
            /// Warning when clock is accessed while faulted
            /// </summary>
            WarningOnAccess,
            /// <summary>
            /// Ignore the condition
            /// </summary>
            Ignore
        }

        /// <summary>
        /// Analog In options
        /// </summary>
		public enum AINModes : byte
		{
            /// <summary>
            /// Current from 4 to 20mA
            /// </summary>
			Current_4_20 = 0,
            /// <summary>
            /// Voltage from 0 to 10V
            /// </summary>
			Voltage_0_10,
            /// <summary>
            /// Voltage from -10 to 10V
            /// </summary>
			Voltage_Bipolar10,
            /// <summary>
            /// Current from 0 to 20mA
            /// </summary>
			Current_0_20,
        };

        /// <summary>
        /// HighSpeedCounter modes
        /// </summary>
		public enum HSCModes : byte
		{
            /// <summary>
            /// HSC is disabled
            /// </summary>
			Disabled = 0,
            /// <summary>
            /// Count on input rising edge
            /// </summary>
			Rising_Edge,
            /// <summary>
            /// Count on input falling edge
            /// </summary>
            Falling_Edge,
            /// <summary>
            /// Count on input rising and falling edges
            /// </summary>
            Both_Edges,
        };

        /// <summary>
        /// HighSpeedCounter match actions
        /// </summary>
		public enum HSCMatches : byte
		{
            /// <summary>
            /// Reset and continue counting
            /// </summary>
            ResetContinue = 0,
            /// <summary>
            /// Stop and disable
            /// </summary>
            StopDisable,
        };

        /// <summary>
        /// HighSpeedCounter output actions
        /// </summary>
		public enum HSCOutputs : byte
		{
            /// <summary>
            /// No Action is taken on the output
            /// </summary>
			None = 0,
            /// <summary>
            /// Clear (OFF) the Output
            /// </summary>
			Clear,
            /// <summary>
            /// Set (ON) the Output
            /// </summary>
			Set,
            /// <summary>
            /// Toggle the output
            /// </summary>
			Toggle,
        };

        /// <summary>
        /// Modbus Baud Rates
        /// </summary>
        public enum BaudRates : byte
        {
            /// <summary>
            /// 300 baud
            /// </summary>
            B300 = 0,
            /// <summary>
            /// 1200 baud
            /// </summary>
            B1200,
            /// <summary>
            /// 2400 baud
            /// </summary>
            B2400,
            /// <summary>
            /// 4800 baud
            /// </summary>
            B4800,
            /// <summary>
            /// 9600 baud
            /// </summary>
            B9600,
            /// <summary>
            /// 19.2k baud
            /// </summary>
            B19200,
            /// <summary>
            /// 28.8k baud
            /// </summary>
            B28800,
            /// <summary>
            /// 38.4k baud
            /// </summary>
            B38400,
            /// <summary>
            /// 57.6k baud
            /// </summary>
            B57600,
            /// <summary>
            /// 115.2k baud
            /// </summary>
            B115200,
        };

        /// <summary>
        /// Modbus Parity Settings
        /// </summary>
        public enum ParitySettings : byte
        {
            /// <summary>
            /// No Parity
            /// </summary>
            None = 0,
            /// <summary>
            /// Odd Parity
            /// </summary>
            Odd = 0x02,
            /// <summary>
            /// Even Parity
            /// </summary>
            Even = 0x03,
        };

        /// <summary>
        /// Modbus Stop Bit Settings
        /// </summary>
        public enum StopBitsSettings : byte
        {
            /// <summary>
            /// 1 Stop Bit
            /// </summary>
            One = 0,
            /// <summary>
            /// 1.5 Stop Bits
            /// </summary>
            OnePointFive,
            /// <summary>
            /// 2 Stop Bits
            /// </summary>
            Two,
        };

        /// <summary>
        /// Write mode for Modbus and Ethernet ports
        /// </summary>
        public enum ModbusWriteModes : byte
        {
            /// <summary>
            /// Read or write allowed to any address
            /// </summary>
            ReadWrite,
            /// <summary>
            /// Read any address, write allowed only to addresses previously set by the NanoLC program
            /// </summary>
            RestrictedWrite,
            /// <summary>
            /// Read any address, but no write allowed to any address
            /// </summary>
            ReadOnly,
        }

        /// <summary>
        /// IP Address mode
        /// </summary>
        public enum ENetModes : byte
        {
            /// <summary>
            /// Use the IP Address supplied by a BootP server
            /// </summary>
            BootP,
            /// <summary>
            /// Use the IP Address supplied by a DHCP server
            /// </summary>
            DHCP,
            /// <summary>
            /// Use the static address stored in the PLC's nonvolatile memory
            /// </summary>
            Static,
        }
        
        /// <summary>
        /// Combined list of all configurable hardware modules in a NanoLC system
        /// </summary>
        public static readonly SortedList<ModuleTypes, string> ModuleNamesLocalized = new SortedList<ModuleTypes, string>();

        /// <summary>
        /// List of all configurable hardware modules in a NanoLC system
        /// </summary>
        public static ModuleTypes[] ModuleTypeList = new ModuleTypes[] {
                        ModuleTypes.NanoBase,
                        ModuleTypes.IOSlot1,
                        ModuleTypes.IOSlot2,
                        ModuleTypes.IOSlot3,
                        ModuleTypes.BaseSlot1,
                        ModuleTypes.BaseSlot2,
                        ModuleTypes.ComSlot,
                        ModuleTypes.Display};

        /// <summary>
        /// Hardware type ID of the module for each module slot
        /// </summary>
        public static SortedList<ModuleTypes, int> ModuleTypeID;

        /// <summary>
        /// Size of reserved area in the configuration data
        /// </summary>
        public static int ReservedSize = 6;

        /// <summary>
        /// Total size of the NanoLC configuration in bytes, including the reserved area
        /// </summary>
        public static int TotalConfigSize = 125;

        /// <summary>
        /// List of Possible Baud Rates the NanoLC can communicate at
        /// </summary>
        public static readonly SortedList<BaudRates, ushort> BaudRateRegSettings 
            = new SortedList<BaudRates, ushort>();

		/// <summary>
		/// Constructor
		/// </summary>
        static NanoConfig()
        {
            ModuleNamesLocalized.Add(ModuleTypes.NanoBase, Project_Resources.ModuleName_Base);
            ModuleNamesLocalized.Add(ModuleTypes.IOSlot1, Project_Resources.ModuleName_IOSlot1);
            ModuleNamesLocalized.Add(ModuleTypes.IOSlot2, Project_Resources.ModuleName_IOSlot2);
            ModuleNamesLocalized.Add(ModuleTypes.IOSlot3, Project_Resources.ModuleName_IOSlot3);
            ModuleNamesLocalized.Add(ModuleTypes.BaseSlot1, Project_Resources.ModuleName_BaseSlot1);
            ModuleNamesLocalized.Add(ModuleTypes.BaseSlot2, Project_Resources.ModuleName_BaseSlot2);
            ModuleNamesLocalized.Add(ModuleTypes.ComSlot, Project_Resources.ModuleName_ComSlot);
            ModuleNamesLocalized.Add(ModuleTypes.Display, Project_Resources.ModuleName_Display); 


            // These are the hardware type IDs used to look modules up in the configuration
            // dataset. The three I/O slots share type 4, and HardwareID then tells them apart.
            ModuleTypeID = new SortedList<ModuleTypes, int>(ModuleTypeList.Length);
            ModuleTypeID.Add(ModuleTypes.NanoBase, 0);
            ModuleTypeID.Add(ModuleTypes.IOSlot1, 4);
            ModuleTypeID.Add(ModuleTypes.IOSlot2, 4);
            ModuleTypeID.Add(ModuleTypes.IOSlot3, 4);
            ModuleTypeID.Add(ModuleTypes.BaseSlot1, 1);
            ModuleTypeID.Add(ModuleTypes.BaseSlot2, 2);
            ModuleTypeID.Add(ModuleTypes.ComSlot, 3);
            ModuleTypeID.Add(ModuleTypes.Display, 5);

            // Each register value is the clock divisor 2764800 divided by the baud rate, cut to
            // ushort. 300 baud gives 9216, which fits in 16 bits.
            BaudRateRegSettings.Add(BaudRates.B300, (ushort)(2764800/300));
            BaudRateRegSettings.Add(BaudRates.B1200, (ushort)(2764800/1200));
            BaudRateRegSettings.Add(BaudRates.B2400, (ushort)(2764800/2400));
            BaudRateRegSettings.Add(BaudRates.B4800, (ushort)(2764800/4800));
            BaudRateRegSettings.Add(BaudRates.B9600, (ushort)(2764800/9600));
            BaudRateRegSettings.Add(BaudRates.B19200, (ushort)(2764800/19200));
            BaudRateRegSettings.Add(BaudRates.B28800, (ushort)(2764800/28800));
            BaudRateRegSettings.Add(BaudRates.B38400, (ushort)(2764800/38400));
            BaudRateRegSettings.Add(BaudRates.B57600, (ushort)(2764800/57600));
            BaudRateRegSettings.Add(BaudRates.B115200, (ushort)(2764800/115200));

        }

		/// <summary>
		/// Default constructor
		/// </summary>
        public NanoConfig()
		{
            Errors = new ErrorList();
			BaseID = 0;
            OperatorPanelFault = FaultOptions.Ignore;
            CommModuleFault = FaultOptions.Ignore;
			BaseAllowsTransitions = true;

			// Every counter starts disabled. Each analog channel starts at 4-20 mA, scaled
			// 0..4095, a 12-bit range.
			HSC = new HighSpeedCounter[Limits.Max_HSCs];
			for(int ii=0; ii< Limits.Max_HSCs; ++ii)
				HSC[ii] = new HighSpeedCounter();

			AIN = new AINModes[Limits.Max_AnalogIns];
            AINLowerScaleFactor = new short[Limits.Max_AnalogIns];
            AINUpperScaleFactor = new short[Limits.Max_AnalogIns];
            for (int ii = 0; ii < Limits.Max_AnalogIns; ++ii)
			{
                AIN[ii] = AINModes.Current_4_20;
                AINLowerScaleFactor[ii] = 0;
                AINUpperScaleFactor[ii] = 4095;
			}

            AOUT = new AINModes[Limits.Max_AnalogOuts];
            AOUTLowerScaleFactor = new short[Limits.Max_AnalogOuts];
            AOUTUpperScaleFactor = new short[Limits.Max_AnalogOuts];
            for (int ii = 0; ii < Limits.Max_AnalogOuts; ++ii)
            {
                AOUT[ii] = AINModes.Current_4_20;
                AOUTLowerScaleFactor[ii] = 0;
                AOUTUpperScaleFactor[ii] = 4095;
            }


			RealTimeClock        = new RTC_Config();
			Modbus               = new ModbusConfig();
            Ethernet             = new EthernetConfig();

            // Each module type gets an empty config with HardwareID 0, which means the slot is not
            // installed.
            ModuleConfigList = new SortedList<ModuleTypes, ModuleConfig>(ModuleTypeList.Length);
            foreach (ModuleTypes t in ModuleTypeList)
            {
                ModuleConfigList.Add(t, new ModuleConfig(t));
            }

		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		public NanoConfig(NanoConfig config)
		{
            Errors = new ErrorList();
			// BaseConfigRow is shared by reference. Everything else is copied deeply, so changes
			// to the copy do not reach the source. GSMConfiguration is not copied.
			BaseID = config.BaseID;
            BaseAllowsTransitions = config.BaseAllowsTransitions;
            BaseConfigRow = config.BaseConfigRow;
            OperatorPanelFault = config.OperatorPanelFault;
            CommModuleFault = config.CommModuleFault;

			HSC = new HighSpeedCounter[Limits.Max_HSCs];
			for(int ii=0; ii< Limits.Max_HSCs; ++ii)
				HSC[ii] = new HighSpeedCounter(config.HSC[ii]);


			AIN = new AINModes[Limits.Max_AnalogIns];
            AINLowerScaleFactor = new short[Limits.Max_AnalogIns];
            AINUpperScaleFactor = new short[Limits.Max_AnalogIns];
            for (int ii = 0; ii < Limits.Max_AnalogIns; ++ii)
			{
				AIN[ii] = config.AIN[ii];
                AINLowerScaleFactor[ii] = config.AINLowerScaleFactor[ii];
                AINUpperScaleFactor[ii] = config.AINUpperScaleFactor[ii];
			}

            AOUT = new AINModes[Limits.Max_AnalogOuts];
            AOUTLowerScaleFactor = new short[Limits.Max_AnalogOuts];
            AOUTUpperScaleFactor = new short[Limits.Max_AnalogOuts];
            for (int ii = 0; ii < Limits.Max_AnalogOuts; ++ii)
            {
                AOUT[ii] = config.AOUT[ii];
                AOUTLowerScaleFactor[ii] = config.AOUTLowerScaleFactor[ii];
                AOUTUpperScaleFactor[ii] = config.AOUTUpperScaleFactor[ii];
            }


			RealTimeClock        = new RTC_Config(config.RealTimeClock);
            Modbus = new ModbusConfig(config.Modbus);
            Ethernet = new EthernetConfig(config.Ethernet);
			ModuleConfigList     = new SortedList<ModuleTypes, ModuleConfig>(ModuleTypeList.Length);
            
            //Copy the module config list
            foreach (ModuleTypes t in ModuleTypeList)
            {
                ModuleConfigList.Add(t,new ModuleConfig(config.ModuleConfigList[t]));
            }
		}

        /// <summary>
        /// Write this configuration into the binary configuration buffer
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="xref"></param>
        /// <param name="buf"></param>
        /// <param name="offset"></param>
        public void ToByteBuf(ushort schema, XRefTable xref, byte[] buf, ref int offset)
        {
            //Base ID
            buf[offset++] = ByteHelper.byte0(BaseID);
            buf[offset++] = ByteHelper.byte1(BaseID);
            buf[offset++] = ByteHelper.byte2(BaseID);
            buf[offset++] = ByteHelper.byte3(BaseID);

            //Fault options, 2 bits each
            ushort faultOptions = (ushort)(((byte)RealTimeClock.FaultAction & 0x03)
                + (((byte)Modbus.FaultAction & 0x03) << 2)
                + (((byte)OperatorPanelFault & 0x03) << 4)
                + (((byte)CommModuleFault & 0x03) << 6));
            buf[offset++] = ByteHelper.lsb(faultOptions);

            //Real-Time clock
            buf[offset++] = (byte)((byte)RealTimeClock.Locale + ((byte)RealTimeClock.DaylightSavings << 4));
            // Only the low byte of the time zone is written. A negative zone is stored as its
            // two's-complement low byte, so -5 is written as 0xFB.
            buf[offset++] = ByteHelper.lsb((ushort)RealTimeClock.TimeZone);

            //High speed counters
            for (int ii = 0; ii < Limits.Max_HSCs; ++ii)
                buf[offset++] = HSC2Byte(HSC[ii]);

            //Analog inputs, two modes per byte
            for (int ii = 0; ii < Limits.Max_AnalogIns; ii += 2)
                buf[offset++] = (byte)(((byte)AIN[ii] & 0x0F) + (((byte)AIN[ii + 1] & 0x0F) << 4));

            for (int ii = 0; ii < Limits.Max_AnalogIns; ++ii)
            {
                buf[offset++] = ByteHelper.lsb(AINLowerScaleFactor[ii]);
                buf[offset++] = ByteHelper.msb(AINLowerScaleFactor[ii]);
                buf[offset++] = ByteHelper.lsb(AINUpperScaleFactor[ii]);
                buf[offset++] = ByteHelper.msb(AINUpperScaleFactor[ii]);
            }

            //Modbus
            buf[offset++] = Modbus.Node;
            // The register value is the divisor 2764800 / baud. For example, 9600 baud gives 288
            // and 115200 baud gives 24. Both bytes are written low first.
            buf[offset++] = ByteHelper.lsb(BaudRateRegSettings[Modbus.BaudRate]);
            buf[offset++] = ByteHelper.msb(BaudRateRegSettings[Modbus.BaudRate]);

            // The low two bits are always set (0x03). Bit 2 selects two stop bits, bits 3-4 select
            // the parity, and bits 5-6 select the write restriction. OnePointFive sets no stop-bit
            // flag, so it packs the same as One.
            byte serialSettings = 0x03;
            switch (Modbus.StopBits)
            {
                case StopBitsSettings.One:
                    break;
                case StopBitsSettings.Two:
                    serialSettings |= 0x04;
                    break;
            }
            switch (Modbus.Parity)
            {
                case ParitySettings.None:
                    break;
                case ParitySettings.Odd:
                    serialSettings |= 0x08;
                    break;
                case ParitySettings.Even:
                    // Even sets 0x18, a superset of Odd's 0x08, so bit 4 alone tells even from
                    // odd.
                    serialSettings |= 0x18;
                    break;
            }
            switch (Modbus.WriteMode)
            {
                case ModbusWriteModes.ReadWrite:
                    break;
                case ModbusWriteModes.RestrictedWrite:
                    // An application setting chooses whether RestrictedWrite gets its own bit
                    // (0x40). Without that setting it is written as the read-only bit (0x20).
                    if (Utilities.App.Config_ModbusRTURestrictedWrite)
                        serialSettings |= 0x40;
                    else
                        serialSettings |= 0x20;
                    break;
                case ModbusWriteModes.ReadOnly:
                    serialSettings |= 0x20;
                    break;
            }
            buf[offset++] = serialSettings;
            // Only the low byte of the Modbus watchdog is kept. Its unit is 0.1 s, so 25 s is 250
            // and fits in one byte.
            buf[offset++] = (byte)(Modbus.WatchDog & 0xFF);

            //Installed module hardware IDs (the base is not included)
            for (int ii = 1; ii < ModuleTypeList.Length; ++ii)
            {
                ModuleTypes modType = ModuleTypeList[ii];
                buf[offset++] = ByteHelper.byte0(ModuleConfigList[modType].HardwareID);
                buf[offset++] = ByteHelper.byte1(ModuleConfigList[modType].HardwareID);
            }

            //Ethernet
            ushort enetSettings = 0;
            switch (Ethernet.ModbusWriteMode)
            {
                case ModbusWriteModes.ReadWrite:
                    break;
                case ModbusWriteModes.RestrictedWrite:
                    // Same rule as the serial port: RestrictedWrite goes out as 0x02 only when the
                    // application setting is on, and as read-only (0x01) otherwise.
                    if (Utilities.App.Config_ModbusTCPRestrictedWrite)
                        enetSettings |= 0x02;
                    else
                        enetSettings |= 0x01;
                    break;
                case ModbusWriteModes.ReadOnly:
                    enetSettings |= 0x01;
                    break;
            }
            // Static sets neither IP-mode bit. DHCP sets 0x08 and BootP sets 0x10.
            if (Ethernet.IPMode == ENetModes.DHCP)
                enetSettings |= 0x08;
            else if (Ethernet.IPMode == ENetModes.BootP)
                enetSettings |= 0x10;

            buf[offset++] = ByteHelper.lsb(enetSettings);
            buf[offset++] = ByteHelper.msb(enetSettings);

            // The address goes out as byte2, byte3, byte0, byte1: the two 16-bit halves are
            // swapped, each half kept low byte first. For example 0xC0A80001 is written as A8 C0
            // 01 00. The subnet mask and gateway below use the same order, and the controller
            // reads these bytes at fixed positions.
            buf[offset++] = ByteHelper.byte2(Ethernet.IPAddress);
            buf[offset++] = ByteHelper.byte3(Ethernet.IPAddress);
            buf[offset++] = ByteHelper.byte0(Ethernet.IPAddress);
            buf[offset++] = ByteHelper.byte1(Ethernet.IPAddress);

            buf[offset++] = ByteHelper.byte2(Ethernet.SubnetMask);
            buf[offset++] = ByteHelper.byte3(Ethernet.SubnetMask);
            buf[offset++] = ByteHelper.byte0(Ethernet.SubnetMask);
            buf[offset++] = ByteHelper.byte1(Ethernet.SubnetMask);

            buf[offset++] = ByteHelper.byte2(Ethernet.Gateway);
            buf[offset++] = ByteHelper.byte3(Ethernet.Gateway);
            buf[offset++] = ByteHelper.byte0(Ethernet.Gateway);
            buf[offset++] = ByteHelper.byte1(Ethernet.Gateway);

            buf[offset++] = ByteHelper.lsb(Ethernet.WatchDog);
            buf[offset++] = ByteHelper.msb(Ethernet.WatchDog);
            buf[offset++] = (byte)Ethernet.FaultAction;

            //Analog outputs, two modes per byte
            for (int ii = 0; ii < Limits.Max_AnalogOuts; ii += 2)
                buf[offset++] = (byte)(((byte)AOUT[ii] & 0x0F) + (((byte)AOUT[ii + 1] & 0x0F) << 4));

            for (int ii = 0; ii < Limits.Max_AnalogOuts; ++ii)
            {
                buf[offset++] = ByteHelper.lsb(AOUTLowerScaleFactor[ii]);
                buf[offset++] = ByteHelper.msb(AOUTLowerScaleFactor[ii]);
                buf[offset++] = ByteHelper.lsb(AOUTUpperScaleFactor[ii]);
                buf[offset++] = ByteHelper.msb(AOUTUpperScaleFactor[ii]);
            }

            //Reserved area
            for (int ii = 0; ii < ReservedSize; ++ii)
                buf[offset++] = 0;
        }

        /// <summary>
        /// Pack a high speed counter configuration into a byte
        /// </summary>
        /// <param name="hsc"></param>
        /// <returns></returns>
        private static byte HSC2Byte(HighSpeedCounter hsc)
        {
            // Bits 0-1 hold the mode, bit 2 the match action and bits 3-4 the output action. For
            // example, Rising_Edge + StopDisable + Toggle packs as 1 + 4 + 24 = 0x1D.
            return (byte)((byte)hsc.Mode + ((byte)hsc.Match << 2) + ((byte)hsc.Output << 3));
        }

        /// <summary>
        /// Real-Time Clock configuration data
        /// </summary>
        public class RTC_Config
        {
            /// <summary>
            /// Real-Time clock options
            /// </summary>
            public RunTimeLocales Locale;
	        /// <summary>
	        /// Daylight Savings Time
	        /// </summary>
	        public DaylightSavingsOptions DaylightSavings;
	        /// <summary>
	        /// Time Zone
	        /// </summary>
	        public int TimeZone;
	        /// <summary>
	        /// On Loss of Power
	        /// </summary>
	        public FaultOptions FaultAction;

            /// <summary>
            /// Default constructor
            /// </summary>
            public RTC_Config()
            {
                Locale = NanoConfig.RunTimeLocales.UnitedStates;
                DaylightSavings = NanoConfig.DaylightSavingsOptions.None;
                TimeZone = 0;
                FaultAction = NanoConfig.FaultOptions.Warning;
            }

            /// <summary>
            /// Copy Constructor
            /// </summary>
            public RTC_Config(NanoConfig.RTC_Config config)
            {
                Locale = config.Locale;
                DaylightSavings = config.DaylightSavings;
                TimeZone = config.TimeZone;
                FaultAction = config.FaultAction;
            }

            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Locale={1}{0}Daylight={2} T/Z={3}{0}On Fault '{4}'"
                    , Environment.NewLine, Locale.ToString(), DaylightSavings.ToString(), TimeZone
                    , FaultAction.ToString());

                return sb.ToString();
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                if (obj == null) return false;

                if (GetType() != obj.GetType())
                    return false;

                return (Locale == ((RTC_Config)obj).Locale) &&
                    (DaylightSavings == ((RTC_Config)obj).DaylightSavings) &&
                    (TimeZone == ((RTC_Config)obj).TimeZone) &&
                    (FaultAction == ((RTC_Config)obj).FaultAction);
            }
            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                // The hash is the reference hash while Equals compares field values. Equal configs
                // can therefore hash differently and should not be used as keys in a hashed
                // collection.
                return base.GetHashCode();
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="C1"></param>
            /// <param name="C2"></param>
            /// <returns></returns>
            public static bool operator ==(RTC_Config C1, RTC_Config C2)
            {
                // Two nulls are equal. A null left side against a non-null right side is unequal,
                // and a non-null left side defers to Equals, which returns false for null.
                if (ReferenceEquals(C1, null) && ReferenceEquals(C2, null))
                {
                    return true;
                }
                else if ((object)C1 == null)
                {
                    return false;
                }

                return C1.Equals(C2);
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="C1"></param>
            /// <param name="C2"></param>
            /// <returns></returns>
            public static bool operator !=(RTC_Config C1, RTC_Config C2)
            {
                if (ReferenceEquals(C1, null) && ReferenceEquals(C2, null))
                {
                    return false;
                }
                else if ((object)C1 == null)
                {
                    return true;
                }
                return !C1.Equals(C2);
            }
        }

        /// <summary>
        /// High Speed Counter configuration data
        /// </summary>
        public class HighSpeedCounter
        {
	        /// <summary>
	        /// HSC Mode
	        /// </summary>
	        public HSCModes Mode;
	        /// <summary>
	        /// Action on HSC Match
	        /// </summary>
	        public HSCMatches Match;
            /// <summary>
            /// HSC Output Control
            /// </summary>
            public HSCOutputs Output;

            /// <summary>
            /// Default constructor
            /// </summary>
            public HighSpeedCounter()
            {
                Mode = NanoConfig.HSCModes.Disabled;
                Match = NanoConfig.HSCMatches.ResetContinue;
                Output = NanoConfig.HSCOutputs.None;
            }

            /// <summary>
            /// Copy Constructor
            /// </summary>
            public HighSpeedCounter(NanoConfig.HighSpeedCounter config)
            {
                Mode = config.Mode;
                Match = config.Match;
                Output = config.Output;
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="destinationHSC"></param>
            public void CopyTo(NanoConfig.HighSpeedCounter destinationHSC)
            {
                destinationHSC.Match = this.Match;
                destinationHSC.Mode = this.Mode;
                destinationHSC.Output = this.Output;
            }

			/// <summary>
			/// Enables an HSC with the default settings.
			/// </summary>
            public void EnableWithDefaults()
            {
                Mode   = NanoConfig.HSCModes.Rising_Edge;
                Match  = NanoConfig.HSCMatches.ResetContinue;
                Output = NanoConfig.HSCOutputs.None;
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                if (obj == null) return false;

                if (GetType() != obj.GetType())
                    return false;

                return (this.Mode == ((HighSpeedCounter)obj).Mode) &&
                    (this.Match == ((HighSpeedCounter)obj).Match) &&
                    (this.Output == ((HighSpeedCounter)obj).Output);
            }
            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="C1"></param>
            /// <param name="C2"></param>
            /// <returns></returns>
            public static bool operator ==(HighSpeedCounter C1, HighSpeedCounter C2)
            {
                if (ReferenceEquals(C1, null) && ReferenceEquals(C2, null))
                {
                    return true;
                }
                else if ((object)C1 == null)
                {
                    return false;
                }

                return C1.Equals(C2);
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="C1"></param>
            /// <param name="C2"></param>
            /// <returns></returns>
            public static bool operator !=(HighSpeedCounter C1, HighSpeedCounter C2)
            {
                if (ReferenceEquals(C1, null) && ReferenceEquals(C2, null))
                {
                    return false;
                }
                else if ((object)C1 == null)
                {
                    return true;
                }
                return !C1.Equals(C2);
            }

            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return String.Format("0x{0:x} {1},{2},{3}",
                        NanoConfig.HSC2Byte(this),
                        Mode.ToString(),
                        Match.ToString(),
                        Output.ToString());
            }
        }

        /// <summary>
        /// Modbus configuration data
        /// </summary>
        public class ModbusConfig
        {
            /// <summary>
            /// Address of nanoLC Controller
            /// </summary>
            public byte Node;
            /// <summary>
            /// Communication speed
            /// </summary>
            public BaudRates BaudRate;
            /// <summary>
            /// Checksum mode
            /// </summary>
            public ParitySettings Parity;
            /// <summary>
            /// Receiver Stop Bits
            /// </summary>
            public StopBitsSettings StopBits;
            /// <summary>
            /// Watchdog (0=disable) 0.0 : Disabled, [0.1;25]; Unit is 0.1 second.
            /// </summary>
            public ushort WatchDog;
            /// <summary>
            /// On Timeout Options
            /// </summary>
            public FaultOptions FaultAction;
            /// <summary>
            /// Data write mode
            /// </summary>
            public ModbusWriteModes WriteMode;

            /// <summary>
            /// Default constructor
            /// </summary>
            public ModbusConfig()
            {
                Node = 1;
                BaudRate = BaudRates.B9600;
                Parity = ParitySettings.None;
                StopBits = StopBitsSettings.One;
                WriteMode = ModbusWriteModes.ReadWrite;
                WatchDog = 0;
                FaultAction = FaultOptions.Ignore;
            }

            /// <summary>
            /// Copy Constructor
            /// </summary>
            public ModbusConfig(NanoConfig.ModbusConfig config)
            {
                Node = config.Node;
                BaudRate = config.BaudRate;
                Parity = config.Parity;
                StopBits = config.StopBits;
                WriteMode = config.WriteMode;
                WatchDog = config.WatchDog;
                FaultAction = config.FaultAction;
            }

            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Settings= {0},", BaudRate.ToString());
                switch (Parity)
                {
                    case ParitySettings.None:
                        sb.AppendFormat("{0}, ", Project_Resources.nanoLC_Config_Parity_None);
                        break;
                    case ParitySettings.Even:
                        sb.AppendFormat("{0}, ", Project_Resources.nanoLC_Config_Parity_Even);
                        break;
                    case ParitySettings.Odd:
                        sb.AppendFormat("{0}, ", Project_Resources.nanoLC_Config_Parity_None);
                        break;
                }
                switch (StopBits)
                {
                    case StopBitsSettings.One:
                        sb.Append(Project_Resources.nanoLC_Config_StopBits_One);
                        break;
                    case StopBitsSettings.OnePointFive:
                        sb.Append(Project_Resources.nanoLC_Config_StopBits_OnePointFive);
                        break;
                    case StopBitsSettings.Two:
                        sb.Append(Project_Resources.nanoLC_Config_Parity_None);
                        break;
                }
                string writeMode = String.Empty;
                switch (WriteMode)
                {
                    case ModbusWriteModes.ReadWrite:
                        writeMode = Project_Resources.nanoLC_Config_WriteMode_ReadWrite;
                        break;
                    case ModbusWriteModes.ReadOnly:
                        writeMode = Project_Resources.nanoLC_Config_WriteMode_ReadOnly;
                        break;
                    case ModbusWriteModes.RestrictedWrite:
                        writeMode = Project_Resources.nanoLC_Config_WriteMode_RestrictedWrite;
                        break;
                }

                sb.AppendFormat("{0}Modbus Node={1},T/O={2:f01}sec.{0}On Fault '{3}', {4}"
                    ,Environment.NewLine, this.Node, ((float)this.WatchDog/10.0), this.FaultAction.ToString(),writeMode);

                return sb.ToString();
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                if (obj == null) return false;

                if (GetType() != obj.GetType())
                    return false;

                return (Node       == ((ModbusConfig)obj).Node)       &&
                        (Parity     == ((ModbusConfig)obj).Parity)      &&
                        (BaudRate   == ((ModbusConfig)obj).BaudRate)    &&
                        (StopBits   == ((ModbusConfig)obj).StopBits)    &&
                        (WriteMode  == ((ModbusConfig)obj).WriteMode)   &&
                        (WatchDog   == ((ModbusConfig)obj).WatchDog)    &&
                        (FaultAction==((ModbusConfig)obj).FaultAction);
            }
            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="C1"></param>
            /// <param name="C2"></param>
            /// <returns></returns>
            public static bool operator ==(ModbusConfig C1, ModbusConfig C2)
            {
                if (ReferenceEquals(C1, null) && ReferenceEquals(C2, null))
                {
                    return true;
                }
                else if ((object)C1 == null)
                {
                    return false;
                }

                return C1.Equals(C2);
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="C1"></param>
            /// <param name="C2"></param>
            /// <returns></returns>
            public static bool operator !=(ModbusConfig C1, ModbusConfig C2)
            {
                if (ReferenceEquals(C1, null) && ReferenceEquals(C2, null))
                {
                    return false;
                }
                else if ((object)C1 == null)
                {
                    return true;
                }

                return !C1.Equals(C2);
            }
        }

        /// <summary>
        /// Ethernet configuration data
        /// </summary>
        public class EthernetConfig
        {
            /// <summary>
            /// IP Address Mode
            /// </summary>
            public ENetModes IPMode;
            /// <summary>
            /// IP Address
            /// </summary>
            public UInt32 IPAddress;
            /// <summary>
            /// Netmask
            /// </summary>
            public UInt32 SubnetMask;
            /// <summary>
            /// Gateway
            /// </summary>
            public UInt32 Gateway;
            /// <summary>
            /// Data write mode
            /// </summary>
            public ModbusWriteModes ModbusWriteMode;
            /// <summary>
            /// Watchdog (0=disable)
            /// </summary>
            public ushort WatchDog;
            /// <summary>
            /// On Timeout Options
            /// </summary>
            public FaultOptions FaultAction;

            /// <summary>
            /// Default constructor
            /// </summary>
            public EthernetConfig()
            {
                this.IPMode = NanoConfig.ENetModes.BootP;
                this.IPAddress = 0;
                this.SubnetMask = 0;
                this.Gateway = 0;
                this.ModbusWriteMode = NanoConfig.ModbusWriteModes.ReadWrite;
                WatchDog = 0;
                this.FaultAction = FaultOptions.Fault;
            }

            /// <summary>
            /// Copy Constructor
            /// </summary>
            public EthernetConfig(NanoConfig.EthernetConfig config)
            {
                this.IPMode = config.IPMode;
                this.IPAddress = config.IPAddress;
                this.SubnetMask = config.SubnetMask;
                this.Gateway = config.Gateway;
                this.ModbusWriteMode = config.ModbusWriteMode;
                WatchDog = config.WatchDog;
                this.FaultAction = config.FaultAction;
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                if (obj == null) return false;

                if (GetType() != obj.GetType())
                    return false;

                return (this.IPMode == ((EthernetConfig)obj).IPMode) &&
                    (this.IPAddress == ((EthernetConfig)obj).IPAddress) &&
                    (this.SubnetMask == ((EthernetConfig)obj).SubnetMask) &&
                    (this.Gateway == ((EthernetConfig)obj).Gateway) &&
                    (this.ModbusWriteMode == ((EthernetConfig)obj).ModbusWriteMode) &&
                    (this.WatchDog == ((EthernetConfig)obj).WatchDog) &&
                    (this.FaultAction == ((EthernetConfig)obj).FaultAction);
            }
            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="C1"></param>
            /// <param name="C2"></param>
            /// <returns></returns>
            public static bool operator ==(EthernetConfig C1, EthernetConfig C2)
            {
                if (ReferenceEquals(C1, null) && ReferenceEquals(C2, null))
                {
                    return true;
                }
                else if ((object)C1 == null)
                {
                    return false;
                }

                return C1.Equals(C2);
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="C1"></param>
            /// <param name="C2"></param>
            /// <returns></returns>
            public static bool operator !=(EthernetConfig C1, EthernetConfig C2)
            {
                if (ReferenceEquals(C1, null) && ReferenceEquals(C2, null))
                {
                    return false;
                }
                else if ((object)C1 == null)
                {
                    return true;
                }

                return !C1.Equals(C2);
            }
        }

        /// <summary>
        /// Module configuration data
        /// </summary>
        public class ModuleConfig
        {
            /// <summary>
            /// List of IO data item types found on IO Modules
            /// </summary>
            public static List<DITypes> IOTypeList;
            /// <summary>
            /// List of all data item types found on IO Modules
            /// </summary>
            public static List<DITypes> DITypeList;

            /// <summary>
            /// 
            /// </summary>
            static ModuleConfig()
            {
                IOTypeList = new List<DITypes>();
                IOTypeList.Add(DITypes.DIINPUT);
                IOTypeList.Add(DITypes.DIOUTPUT);
                IOTypeList.Add(DITypes.DIAIN);
                IOTypeList.Add(DITypes.DIAOUT);
                IOTypeList.Add(DITypes.DIHSC);
                IOTypeList.Add(DITypes.DISYSFLAG);
                IOTypeList.Add(DITypes.DISYSREGISTER);
                

                DITypeList = new List<DITypes>();
                DITypeList.Add(DITypes.DIINPUT);
                DITypeList.Add(DITypes.DIFLAG);
                DITypeList.Add(DITypes.DIOUTPUT);
                DITypeList.Add(DITypes.DIAIN);
                DITypeList.Add(DITypes.DIAOUT);
                DITypeList.Add(DITypes.DIHSC);
                DITypeList.Add(DITypes.DIREGISTER);
                DITypeList.Add(DITypes.DITMRCNTR);
                DITypeList.Add(DITypes.DISYSFLAG);
                DITypeList.Add(DITypes.DISYSREGISTER);
                DITypeList.Add(DITypes.DIMESSAGE);
            }

            ModuleTypes _Type;
            /// <summary>
            /// Type of module this config is for
            /// </summary>
            public ModuleTypes Type
            {
                [DebuggerStepThrough]
                get { return _Type; }
                set { _Type = value; }
            }

            /// <summary>
            /// data item config specific to this module type
            /// </summary>
            public ModuleConfigData ConfigData;
            
            /// <summary>
            /// The unique ID number for the hardware module that is physically installed
            /// </summary>
            public uint HardwareID;
            /// <summary>
            /// Manufactorer's description of the hardware module
            /// </summary>
            public String Description;
            /// <summary>
            /// Module's model number
            /// </summary>
            public String ModelNumber;
            /// <summary>
            /// Module's Part description
            /// </summary>
            public String PartNumber;

            /// <summary>
            /// The Count of how many of each data item configured
            /// </summary>
            public SortedList<DITypes, int> Count;
            /// <summary>
            /// The first index in the N-th module
            /// </summary>
            public SortedList<DITypes, int> FirstIndex;

            /// <summary>
            /// Constructor, initialized module type and clears counts
            /// </summary>
            /// <param name="moduleType"></param>
            public ModuleConfig(ModuleTypes moduleType)
            {
                _Type = moduleType;
                HardwareID = 0;
                ConfigData = null;

                Count = new SortedList<DITypes, int>(DITypeList.Count);
                FirstIndex = new SortedList<DITypes, int>(DITypeList.Count);

                foreach (DITypes t in DITypeList)
                {
                    Count.Add(t, 0);
                    FirstIndex.Add(t, 0);
                }
            }

            /// <summary>
            /// Copy constructor
            /// </summary>
            /// <param name="config"></param>
            public ModuleConfig(ModuleConfig config)
            {
                _Type = config._Type;
                HardwareID = config.HardwareID;
                Description = config.Description;
                ModelNumber = config.ModelNumber;
                PartNumber = config.PartNumber;
                // ConfigData is shared by reference, not copied, so both configs point at the same
                // module data object.
                ConfigData = config.ConfigData;
                Count = new SortedList<DITypes, int>(DITypeList.Count);
                FirstIndex = new SortedList<DITypes, int>(DITypeList.Count);

                foreach (DITypes t in DITypeList)
                {
                    Count[t] = config.Count[t];
                    FirstIndex[t] = config.FirstIndex[t];
                }
            }

            /// <summary>
            /// Dump everything for the module
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendFormat("{0,9}, ID={1,7}, Count=[", this._Type.ToString(), this.HardwareID);
                for (int ii = 0; ii < DITypeList.Count; ++ii)
                {
                    if (ii == DITypeList.Count - 1)
                        sb.AppendFormat("{0,2}] Index=[", Count[DITypeList[ii]]);
                    else
                        sb.AppendFormat("{0,2},", Count[DITypeList[ii]]);
                }

                for (int ii = 0; ii < DITypeList.Count; ++ii)
                {
                    if (ii == DITypeList.Count - 1)
                        sb.AppendFormat("{0,2}]", FirstIndex[DITypeList[ii]]);
                    else
                        sb.AppendFormat("{0,2},", FirstIndex[DITypeList[ii]]);
                }

                return sb.ToString();
            }
            /// <summary>
            /// DumpCounts
            /// </summary>
            /// <returns></returns>
            public string DumpCounts()
            {
                SortedList<DITypes, string> shortNames = new SortedList<DITypes, string>();
                shortNames.Add(DITypes.DIINPUT, "I-");
                shortNames.Add(DITypes.DIFLAG, "F-");
                shortNames.Add(DITypes.DIOUTPUT, "O-");
                shortNames.Add(DITypes.DIAIN, "AI-");
                shortNames.Add(DITypes.DIAOUT, "AO-");
                shortNames.Add(DITypes.DIHSC, "HSC-");
                shortNames.Add(DITypes.DIREGISTER, "R-");
                shortNames.Add(DITypes.DITMRCNTR, "TC-");
                shortNames.Add(DITypes.DISYSFLAG, "sF-");
                shortNames.Add(DITypes.DISYSREGISTER, "sR-");
                shortNames.Add(DITypes.DIMESSAGE, "M-");

                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("{0,9}, ID={1,7}, Count=[", this._Type.ToString(), this.HardwareID);

                foreach (DITypes ditype in DITypeList)
                {
                    // Every type in DITypeList, DIMESSAGE included, has an entry in shortNames.
                    // DumpStarts uses the same names.
                    sb.AppendFormat("{0}{1,2}, ", shortNames[ditype], Count[ditype]);
                }
                // This drops the trailing ", " after the last entry. DITypeList is never empty, so
                // there is always one to remove.
                sb.Length = sb.Length - 2;
                sb.Append("]");

                return sb.ToString();
            }
            /// <summary>
            /// DumpStarts
            /// </summary>
            /// <returns></returns>
            public string DumpStarts()
            {
                SortedList<DITypes, string> shortNames = new SortedList<DITypes, string>();
                shortNames.Add(DITypes.DIINPUT, "I-");
                shortNames.Add(DITypes.DIFLAG, "F-");
                shortNames.Add(DITypes.DIOUTPUT, "O-");
                shortNames.Add(DITypes.DIAIN, "AI-");
                shortNames.Add(DITypes.DIAOUT, "AO-");
                shortNames.Add(DITypes.DIHSC, "HSC-");
                shortNames.Add(DITypes.DIREGISTER, "R-");
                shortNames.Add(DITypes.DITMRCNTR, "TC-");
                shortNames.Add(DITypes.DISYSFLAG, "sF-");
                shortNames.Add(DITypes.DISYSREGISTER, "sR-");
                shortNames.Add(DITypes.DIMESSAGE, "M-");

                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("{0,9}, ID={1,7}, Start=[", this._Type.ToString(), this.HardwareID);

                foreach (DITypes ditype in DITypeList)
                {
                    sb.AppendFormat("{0}{1,2}, ", shortNames[ditype], FirstIndex[ditype]);
                }
                sb.Length = sb.Length - 2;
                sb.Append("]");
                return sb.ToString();
            }

            /// <summary>
            /// Copy this config to the destination module config
            /// </summary>
            /// <param name="destConfig"></param>
            public void CopyTo(NanoConfig.ModuleConfig destConfig)
            {
                // ConfigData is not copied here. The destination must have been built with Count
                // and FirstIndex for every DIType, because indexing a missing key throws.
                destConfig._Type = this.Type;
                destConfig.HardwareID = this.HardwareID;
                destConfig.Description = this.Description;
                destConfig.PartNumber = this.PartNumber;
                destConfig.ModelNumber = this.ModelNumber;

                foreach (DITypes ditype in DITypeList)
                {
                    destConfig.Count[ditype] = this.Count[ditype];
                    destConfig.FirstIndex[ditype] = this.FirstIndex[ditype];
                }
            }
            /// <summary>
            /// Does the new config have fewer items than this config.
            /// </summary>
            /// <param name="newConfig"></param>
            /// <returns></returns>
            public bool HasDeletions(NanoConfig.ModuleConfig newConfig)
            {
                foreach (DITypes ditype in DITypeList)
                {
                    // Any data item type whose count drops in the new config counts as a deletion.
                    // Increases are ignored.
                    if (newConfig.Count[ditype] < this.Count[ditype])
                        return true;
                }

                return false;
            }
            /// <summary>
            /// IsIOCountEqual
            /// </summary>
            /// <param name="config"></param>
            /// <returns></returns>
            public bool IsIOCountEqual(NanoConfig.ModuleConfig config)
            {
                return IsIOCountEqual(this, config);
            }
            /// <summary>
            /// IsIOCountEqual
            /// </summary>
            /// <param name="c1"></param>
            /// <param name="c2"></param>
            /// <returns></returns>
            public static bool IsIOCountEqual(NanoConfig.ModuleConfig c1, NanoConfig.ModuleConfig c2)
            {
                // Only the IO types in IOTypeList are compared, so flags, registers, timers and
                // messages may differ.
                foreach (DITypes t in IOTypeList)
                {
                    if (c1.Count[t] != c2.Count[t])
                        return false;
                }

                return true;
            }
            /// <summary>
            /// DataItemCount Equality
            /// </summary>
            /// <param name="config"></param>
            /// <returns></returns>
            public bool IsDataItemCountEqual(NanoConfig.ModuleConfig config)
            {
                return IsDataItemCountEqual(this, config);
            }
            /// <summary>
            /// DataItemCount Equality
            /// </summary>
            /// <param name="c1"></param>
            /// <param name="c2"></param>
            /// <returns></returns>
            public static bool IsDataItemCountEqual(NanoConfig.ModuleConfig c1, NanoConfig.ModuleConfig c2)
            {
                foreach (DITypes t in DITypeList)
                {
                    if (c1.Count[t] != c2.Count[t])
                        return false;
                }

                return true;
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                if (obj == null) return false;

                if (GetType() != obj.GetType())
                    return false;

                // Type, hardware ID, and every count and first index must all match. Description,
                // part number and model are not compared.
                if ((this._Type != ((ModuleConfig)obj)._Type) ||
                    (this.HardwareID != ((ModuleConfig)obj).HardwareID))
                    return false;

                foreach (DITypes ditype in DITypeList)
                {
                    if ((Count[ditype] != ((ModuleConfig)obj).Count[ditype]) ||
                        (FirstIndex[ditype] != ((ModuleConfig)obj).FirstIndex[ditype]))
                        return false;
                }

                return true;
            }
            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="C1"></param>
            /// <param name="C2"></param>
            /// <returns></returns>
            public static bool operator ==(ModuleConfig C1, ModuleConfig C2)
            {
                if (ReferenceEquals(C1, null) && ReferenceEquals(C2, null))
                {
                    return true;
                }
                else if ((object)C1 == null)
                {
                    return false;
                }

                return C1.Equals(C2);
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="C1"></param>
            /// <param name="C2"></param>
            /// <returns></returns>
            public static bool operator !=(ModuleConfig C1, ModuleConfig C2)
            {
                if (ReferenceEquals(C1, null) && ReferenceEquals(C2, null))
                {
                    return false;
                }
                else if ((object)C1 == null)
                {
                    return true;
                }
                return !C1.Equals(C2);
            }
        }

        /// <summary>
        /// abstract class which is module specific data
        /// </summary>
        public abstract class ModuleConfigData
        {
            /// <summary>
            /// 
            /// </summary>
            public ErrorList Errors;
            /// <summary>
            /// create the binary buffer with this object info
            /// </summary>
            /// <param name="byteBuffer"></param>
            /// <returns></returns>
            public abstract bool ToByteBuffer(List<byte> byteBuffer);
            /// <summary>
            /// set this object info from the binary buffer
            /// </summary>
            /// <param name="byteBuffer"></param>
            /// <param name="offset"></param>
            /// <returns></returns>
            public abstract bool FromByteBuffer(byte[] byteBuffer, int offset);
        }

        #region GSM Module (XML, Editor)

        /// <summary>
        /// GSM Valid Phone Number Types
        /// </summary>
        [Flags]
        public enum GSM_PNType : byte
        {
            /// <summary>
            /// Unknown type configured number
            /// </summary>
            None = 0x00,
            /// <summary>
            /// Number is allowed to send GSM control command
            /// </summary>
            ControlMonitor = 0x01,
            /// <summary>
            /// Number is notified by faults
            /// </summary>
            FaultMonitor = 0x02,
            /// <summary>
            /// A call is made to the number and the call is allowed
            /// </summary>
            CallAccept = 0x04,
            /// <summary>
            /// A call is made to the number and a text message stored in an associated chart address is sent
            /// </summary>
            ChartMessage = 0x08,
            /// <summary>
            /// No acknowledgements sent to the control and monitor phone numbers
            /// </summary>
            SilentMode = 0x10
        }

        /// <summary>
        /// GSM Settings (SEL)
        /// </summary>
        [Flags]
        public enum GSM_SEL : ushort
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0x00,
            /// <summary>
            /// echo mode any acknowledgements from the GSM module
            /// </summary>
            EchoMode = 0x01,
            /// <summary>
            /// uses nanoLC time instead of GSM and GPRS time packets
            /// </summary>
            UseNanoTime = 0x02,
            /// <summary>
            /// logs in compact binary form instead of ASCII text records
            /// </summary>
            BinaryLog = 0x04
        }
        /// <summary>
        /// Phone Number
        /// </summary>
        public class GSMPhoneNumber
        {
            /// <summary>
            /// Phone Number
            /// </summary>
            public string Number;
            /// <summary>
            /// Type of Number
            /// </summary>
            public GSM_PNType Type;

            /// <summary>
            /// default construct
            /// </summary>
            public GSMPhoneNumber()
            {
                Number = String.Empty;
                Type = GSM_PNType.None;
            }
            /// <summary>
            /// Construct from values
            /// </summary>
            /// <param name="number"></param>
            /// <param name="type"></param>
            public GSMPhoneNumber(string number, GSM_PNType type)
            {
                Number = number;
                Type = type;
            }
        }

        /// <summary>
        /// configuration data
        /// </summary>
        public class GSMConfig
        {
            /// <summary>
            /// Current version number for GSMConfig object and serialized binaries
            /// </summary>
            public static readonly byte CurrentSchema = 1;

            /// <summary>
            /// Top Configurable XML node name
            /// </summary>
            public static readonly String XmlNodeName = "GSMConfig";

            #region app.config settings

            public static readonly byte ConfigValue_RSSI = 0;
            public static readonly int ConfigValue_PNType = 424;

            #endregion

            #region Phone Number
            /// <summary>
            /// maximum length for a phone number (max 15 digits with up to 2 pause characters)
            /// </summary>
            public static readonly int PhoneNumber_MaxLength = 18;

            /// <summary>
            /// punctuation characters allowed in a phone number
            /// </summary>
            private static readonly string PhoneNumberPunctChars = "\\(\\)\\-\\s";

            /// <summary>
            /// valid digits for a phone number
            /// </summary>
            private static readonly string PhoneNumberValidChars = "0-9\\*#\\+,";

            /// <summary>
            /// regex to match any punctuation characters
            /// </summary>
            public static readonly string PhoneNumber_PunctCharRegxMatch = "[" + PhoneNumberPunctChars + "]";

            /// <summary>
            /// reges to match valid phone number characters
            /// </summary>
            public static readonly string PhoneNumber_ValidCharRegxMatch = "[" + PhoneNumberValidChars + "]";

            /// <summary>
            /// regex to match allowed phone number characters
            /// </summary>
            public static readonly string PhoneNumber_AllowedCharRegxMatch = "[" + PhoneNumberValidChars + PhoneNumberPunctChars + "]";
            /// <summary>
            /// regex to match any character that is not a valid phone number character
            /// </summary>
            public static readonly String PhoneNumber_ExtractRegxMatch = "[^" + PhoneNumberValidChars + "]";
            /// <summary>
            /// ASCII character to BCD byte map
            /// </summary>
            public static readonly SortedList<char, byte> PhoneCharToBCD = new SortedList<char, byte>();

            /// <summary>
            /// BCD index to ASCII phone number character map
            /// </summary>
            public static readonly string BCDToPhoneChar;
            #endregion
            /// <summary>
            /// 
            /// </summary>
            static GSMConfig()
            {
                PhoneCharToBCD.Add('0', 0x00);
                PhoneCharToBCD.Add('1', 0x01);
                PhoneCharToBCD.Add('2', 0x02);
                PhoneCharToBCD.Add('3', 0x03);
                PhoneCharToBCD.Add('4', 0x04);
                PhoneCharToBCD.Add('5', 0x05);
                PhoneCharToBCD.Add('6', 0x06);
                PhoneCharToBCD.Add('7', 0x07);
                PhoneCharToBCD.Add('8', 0x08);
                PhoneCharToBCD.Add('9', 0x09);
                PhoneCharToBCD.Add('*', 0x0A);
                PhoneCharToBCD.Add('#', 0x0B);
                PhoneCharToBCD.Add('+', 0x0D);
                PhoneCharToBCD.Add(',', 0x0E);

                // This maps BCD nibble values back to characters. Positions with no phone
                // character show '?'.
                BCDToPhoneChar  = "0123456789*#?+,?";

                // The GSM settings string has the form key=value;key=value. Only "pntypes" is
                // read, compared without case. A trailing key with no value ends the parse, and a
                // value that does not parse leaves ConfigValue_PNType at 0.
                string[] configValues = Utilities.App.Config_GSMSettings.Split(new char[]{';', '='});
                for (int i = 0; i < configValues.Length; i = i+2)
                {
                    if (i + 1 >= configValues.Length) return;
                    switch (configValues[i].ToLower())
                    {
                        case "pntypes" :
                            Int32.TryParse(configValues[i+1], out ConfigValue_PNType);
                            break;

                    }

                }
            }
            /// <summary>
            /// extract only valid characters from input string
            /// </summary>
            /// <param name="phoneNumber"></param>
            /// <returns></returns>
            public static string ExtractPhoneNumber(string phoneNumber)
            {
                // This strips everything except digits, '*', '#', '+' and ',', so punctuation such
                // as "(555) 123-4567" becomes "5551234567".
                return System.Text.RegularExpressions.Regex.Replace(phoneNumber, PhoneNumber_ExtractRegxMatch, "");
            }

            #region Constructor
            /// <summary>
            /// default constructor
            /// </summary>
            public GSMConfig()
            {
                Schema = CurrentSchema;
                PIN = 00000000;
                SID = String.Empty;
                SMS_PWD = String.Empty;
                GPRS_APN = String.Empty; ;
                GPRS_PW = String.Empty; ;
                GPRS_UN = String.Empty; ;
                SMS_SDLM = String.Empty; ;
                SMS_EDLM = String.Empty; ;
                // Every phone number and status message slot starts filled, never null, so Equals
                // and XmlWrite can index them safely.
                PhoneNumbers = new GSMPhoneNumber[numOfPhoneNumbers];
                for (int i = 0; i < PhoneNumbers.Length; ++i)
                {
                    PhoneNumbers[i] = new GSMPhoneNumber();
                }
                SWT = 0x00;
                SEL = 0x0000;
                RSSI = 0;
                FTW_NoNanoCom = FaultOptions.Ignore;
                FTW_LowRSSI = FaultOptions.Ignore;
                FTW_SMSWatchdog = FaultOptions.Ignore;
                Log_IP = 00000000;
                Log_Port = 21;
                Log_ServerID = String.Empty; ;
                Log_ServerPW = String.Empty; ;
                Log_Interval = 0;

                StatusMessages = new string[numOfStatusMessages];
                for (int i = 0; i < StatusMessages.Length; ++i)
                {
                    StatusMessages[i] = String.Empty;
                }
            }

            /// <summary>
            /// Copy Constructor
            /// </summary>
            /// <param name="config"></param>
            public GSMConfig(NanoConfig.GSMConfig config)
            {
                Schema = config.Schema;
                PIN = config.PIN;
                SID = config.SID;
                SMS_PWD = config.SMS_PWD;
                GPRS_APN = config.GPRS_APN;
                GPRS_PW = config.GPRS_PW;
                GPRS_UN = config.GPRS_UN;
                SMS_SDLM = config.SMS_SDLM;
                SMS_EDLM = config.SMS_EDLM;
                PhoneNumbers = new GSMPhoneNumber[numOfPhoneNumbers];
                for (int i = 0; i < PhoneNumbers.Length; ++i)
                {
                    PhoneNumbers[i] = new GSMPhoneNumber(config.PhoneNumbers[i].Number, config.PhoneNumbers[i].Type);
                }

                SWT = config.SWT;
                SEL = config.SEL;
                RSSI = config.RSSI;
                // MAL is copied here but the default constructor leaves it at 0.
                MAL = config.MAL;
                FTW_NoNanoCom = config.FTW_NoNanoCom;
                FTW_LowRSSI = config.FTW_LowRSSI;
                FTW_SMSWatchdog = config.FTW_SMSWatchdog;
                Log_IP = config.Log_IP;
                Log_Port = config.Log_Port;
                Log_ServerID = config.Log_ServerID;
                Log_ServerPW = config.Log_ServerPW;
                Log_Interval = config.Log_Interval;
                StatusMessages = new string[numOfStatusMessages];
                for (int i = 0; i < StatusMessages.Length; ++i)
                {
                    StatusMessages[i] = config.StatusMessages[i];
                }
            }
            #endregion
            #region GetHashCode()
            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            #endregion GetHashCode()
            #region Equals() & ==,!= Methods

            /// <summary>
            /// 
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                if (obj == null) return false;

                if (GetType() != obj.GetType())
                    return false;

                // Phone numbers and status messages are compared position by position. Both
                // configs must have arrays of the same length, which the constructors give them.
                for (int i = 0; i < PhoneNumbers.Length; ++i)
                {
                    if ((PhoneNumbers[i].Number != ((GSMConfig)obj).PhoneNumbers[i].Number) ||
                        (PhoneNumbers[i].Type != ((GSMConfig)obj).PhoneNumbers[i].Type))
                    {
                        return false;
                    }
                }
                for (int i = 0; i < StatusMessages.Length; ++i)
                {
                    if (StatusMessages[i] != ((GSMConfig)obj).StatusMessages[i])
                    {
                        return false;
                    }
                }

                GSMConfig config = (GSMConfig)obj;
                return (Schema == config.Schema) &&
                        (PIN == config.PIN) &&
                        (SID == config.SID) &&
                        (SMS_PWD == config.SMS_PWD) &&
                        (GPRS_APN == config.GPRS_APN) &&
                        (GPRS_UN == config.GPRS_UN) &&
                        (GPRS_PW == config.GPRS_PW) &&
                        (SMS_SDLM == config.SMS_SDLM) &&
                        (SMS_EDLM == config.SMS_EDLM) &&


                        (SWT == config.SWT) &&
                        (SEL == config.SEL) &&
                        (RSSI == config.RSSI) &&
                        (MAL == config.MAL) &&
                        (FTW_NoNanoCom == config.FTW_NoNanoCom) &&
                        (FTW_LowRSSI == config.FTW_LowRSSI) &&
                        (FTW_SMSWatchdog == config.FTW_SMSWatchdog) &&
                        (Log_IP == config.Log_IP) &&
                        (Log_Port == config.Log_Port) &&
                        (Log_ServerID == config.Log_ServerID) &&
                        (Log_ServerPW == config.Log_ServerPW) &&
                        (Log_Interval == config.Log_Interval);



            }
            /// <summary>
            /// Overrride ==
            /// </summary>
            /// <param name="C1"></param>
            /// <param name="C2"></param>
            /// <returns></returns>
            public static bool operator ==(GSMConfig C1, GSMConfig C2)
            {
                if (ReferenceEquals(C1, null) && ReferenceEquals(C2, null))
                {
                    return true;
                }
                else if ((object)C1 == null)
                {
                    return false;
                }

                return C1.Equals(C2);
            }

            /// <summary>
            /// Override !=
            /// </summary>
            /// <param name="C1"></param>
            /// <param name="C2"></param>
            /// <returns></returns>
            public static bool operator !=(GSMConfig C1, GSMConfig C2)
            {
                if (ReferenceEquals(C1, null) && ReferenceEquals(C2, null))
                {
                    return false;
                }
                else if ((object)C1 == null)
                {
                    return true;
                }
                return !C1.Equals(C2);
            }
            #endregion Equals() & ==,!= Methods

            #region Properties (strings & lengths)
            // Access

            /// <summary>
            /// PIN Number length
            /// </summary>
            public static readonly int lenPIN = 8;
            /// <summary>
            /// SID Password length
            /// </summary>
            public static readonly int lenSID = 16;
            /// <summary>
            /// SMS Password length
            /// </summary>
            public static readonly int lenPWD = 16;
            /// <summary>
            /// GPRS APN string length
            /// </summary>
            public static readonly int lenGPRS_APN = 26;
            /// <summary>
            /// GPRS User Name length
            /// </summary>
            public static readonly int lenGPRS_UN = 24;
            /// <summary>
            /// GPRS Password length
            /// </summary>
            public static readonly int lenGPRS_PW = 12;
            /// <summary>
            /// SMS Start flag length
            /// </summary>
            public static readonly int lenSMS_SDLM = 2;
            /// <summary>
            /// SMS End flag length
            /// </summary>
            public static readonly int lenSMS_EDLM = 2;

            // Directory
            /// <summary>
            /// number of phone numbers configurable
            /// </summary>
            public static readonly int numOfPhoneNumbers = 8;
            /// <summary>
            /// maximum length for a phone number
            /// </summary>
            public static readonly int lenPhoneNumber = 18;

            // Status Messages
            /// <summary>
            /// number of status messages configurable
            /// </summary>
            public static readonly int numOfStatusMessages = 8;
            /// <summary>
            /// maximum length for each status message
            /// </summary>
            public static readonly int lenStatusMessage = 160;


            /// <summary>
            /// Maximum length of the data log FTP server ID
            /// </summary>
            public static readonly int lenLogServerID = 8;
            /// <summary>
            /// Maximum length of the data log FTP server password
            /// </summary>
            public static readonly int lenLogServerPW = 8;

            #endregion Strings and lengths
            #region Configuration Data Members

            /// <summary>
            /// schema version of this configuration
            /// </summary>
            public byte Schema;
            /// <summary>
            /// SIM PIN number
            /// </summary>
            public uint PIN;
            /// <summary>
            /// String Identification Password
            /// </summary>
            public string SID;
            /// <summary>
            /// SMS password
            /// </summary>
            public string SMS_PWD;
            /// <summary>
            /// GPRS access point name
            /// </summary>
            public string GPRS_APN;
            /// <summary>
            /// GPRS user name
            /// </summary>
            public string GPRS_UN;
            /// <summary>
            /// GPRS password
            /// </summary>
            public string GPRS_PW;
            /// <summary>
            /// SMS start flag
            /// </summary>
            public string SMS_SDLM;
            /// <summary>
            /// SMS end flag
            /// </summary>
            public string SMS_EDLM;


            /// <summary>
            /// Phone number array
            /// </summary>
            public NanoConfig.GSMPhoneNumber[] PhoneNumbers;


            /// <summary>
            /// SMS Wait Time (delay after sending SMS message)
            /// </summary>
            public byte SWT;
            /// <summary>
            /// GSM Specific Settings
            /// </summary>
            public GSM_SEL SEL;
            /// <summary>
            /// Received Signal Strength In dB, -80 recommended
            /// </summary>
            public byte RSSI;
            /// <summary>
            /// Maximum analog messages sent to nano for setpoint approval
            /// </summary>
            public byte MAL;
            /// <summary>
            /// FTW Mode for "No nanoCom Door" [0..3]
            /// </summary>
            public FaultOptions FTW_NoNanoCom;
            /// <summary>
            /// FTW Mode for "Low GSM RSSI" [0..3]
            /// </summary>
            public FaultOptions FTW_LowRSSI;
            /// <summary>
            /// FTW Mode for "SMS Watchdog Expired" [0..3]
            /// </summary>
            public FaultOptions FTW_SMSWatchdog;
            /// <summary>
            /// FTP server IP address for data logging
            /// </summary>
            public uint Log_IP;
            /// <summary>
            /// FTP server Port Number 0 - 65535
            /// </summary>
            public ushort Log_Port;
            /// <summary>
            /// Data log FTP server ID
            /// </summary>
            public string Log_ServerID;
            /// <summary>
            /// Data log FTP server password
            /// </summary>
            public string Log_ServerPW;

            /// <summary>
            /// Automated log sending interval 0 - 65535 seconds
            /// </summary>
            public UInt16 Log_Interval;

            /// <summary>
            /// The status messages array
            /// </summary>
            public string [] StatusMessages;
            #endregion Configuration Data Members
            #region XML I/O
            /// <summary>
            /// convert this GSMConfig instance to an XML structured dataset
            /// </summary>
            /// <param name="xmlWriter"></param>
            public void XmlWrite(XmlTextWriter xmlWriter)
            {
                // 0 <GSMConfig>
                xmlWriter.WriteStartElement(GSMConfig.XmlNodeName);

                #region 1 <Access>

                // 1 <Access>
                xmlWriter.WriteStartElement("Access");
                xmlWriter.WriteElementString("PIN", Convert.ToString(PIN));
                xmlWriter.WriteElementString("SID", SID);
                xmlWriter.WriteElementString("SMS_PWD", SMS_PWD);
                xmlWriter.WriteElementString("GPRS_APN", GPRS_APN);
                xmlWriter.WriteElementString("GPRS_UN", GPRS_UN);
                xmlWriter.WriteElementString("GPRS_PW", GPRS_PW);
                xmlWriter.WriteElementString("SMS_SDLM", SMS_SDLM);
                xmlWriter.WriteElementString("SMS_EDLM", SMS_EDLM);
                // 1 </Access>
                xmlWriter.WriteEndElement();

                #endregion

                #region 1 <Directory>
                // 1 <Directory>
                xmlWriter.WriteStartElement("Directory");
                for (int i = 0; i < PhoneNumbers.Length; ++i)
                {
                    xmlWriter.WriteStartElement("PhoneNo");
                    xmlWriter.WriteElementString("ID", Convert.ToString(i+1));
                    xmlWriter.WriteElementString("Number", PhoneNumbers[i].Number);
                    // Flags are written as their number, so ControlMonitor | FaultMonitor is
                    // written as 3. XmlRead converts the number back.
                    xmlWriter.WriteElementString("Type", Convert.ToString(Convert.ToSByte(PhoneNumbers[i].Type)));
                    xmlWriter.WriteEndElement();
                }
                // 1 </Directory>
                xmlWriter.WriteEndElement();
                #endregion Directory

                #region 1 <Operation>
                // 1 <Operation>
                xmlWriter.WriteStartElement("Operation");
                xmlWriter.WriteElementString("SWT", Convert.ToString(SWT));
                xmlWriter.WriteElementString("SEL", Convert.ToString(Convert.ToUInt16(SEL)));
                xmlWriter.WriteElementString("RSSI", Convert.ToString(RSSI));
                xmlWriter.WriteElementString("MAL", Convert.ToString(MAL));
                // 1 </Operation>
                xmlWriter.WriteEndElement();
                #endregion Operation

                #region 1 <Faults_Warnings>
                // 1 <Faults_Warnings>
                xmlWriter.WriteStartElement("Faults_Warnings");
                xmlWriter.WriteElementString("FTW_NoNanoCom", Convert.ToString(Convert.ToSByte(FTW_NoNanoCom)));
                xmlWriter.WriteElementString("FTW_LowRSSI", Convert.ToString(Convert.ToSByte(FTW_LowRSSI)));
                xmlWriter.WriteElementString("FTW_SMSWatchdog", Convert.ToString(Convert.ToSByte(FTW_SMSWatchdog)));
                // 1 </Faults_Warnings>
                xmlWriter.WriteEndElement();
                #endregion Faults_Warnings



                #region 1 <DataLogging>
                // 1 <DataLogging>
                xmlWriter.WriteStartElement("DataLogging");
                xmlWriter.WriteElementString("LogIPAddress", Convert.ToString(Log_IP));
                xmlWriter.WriteElementString("LogPort", Convert.ToString(Log_Port));
                xmlWriter.WriteElementString("LogServerID", Log_ServerID);
                xmlWriter.WriteElementString("LogServerPW", Log_ServerPW);
                xmlWriter.WriteElementString("LogInterval", Convert.ToString(Log_Interval));
                // 1 </DataLogging>
                xmlWriter.WriteEndElement();
                #endregion DataLogging

                // Status Messages are not currently defined.

                // 0 </GSMConfig>
                xmlWriter.WriteEndElement();
            }

            /// <summary>
            /// populate this GSMConfig from the XML structured dataset
            /// </summary>
            /// <param name="xmlReader"></param>
            public void XmlRead(XmlReader xmlReader)
            {
                // The reader walks forward node by node and dispatches on element name until it
                // reaches the closing GSMConfig or the end of input. Each section loop stops at
                // its own end tag, so the order of sections does not matter.
                do
                {
                    xmlReader.Read();
                    switch (xmlReader.LocalName)
                    {
                        case "Access":
                            do
                            {
                                xmlReader.Read();
                                switch (xmlReader.LocalName)
                                {
                                    case "PIN":
                                        this.PIN = Convert.ToUInt32(xmlReader.ReadString());
                                        break;
                                    case "SID":
                                        this.SID = xmlReader.ReadString();
                                        break;
                                    case "SMS_PWD":
                                        this.SMS_PWD = xmlReader.ReadString();
                                        break;
                                    case "GPRS_APN":
                                        this.GPRS_APN = xmlReader.ReadString();
                                        break;
                                    case "GPRS_UN":
                                        this.GPRS_UN = xmlReader.ReadString();
                                        break;
                                    case "GPRS_PW":
                                        this.GPRS_PW = xmlReader.ReadString();
                                        break;
                                    case "SMS_SDLM":
                                        this.SMS_SDLM = xmlReader.ReadString();
                                        break;
                                    case "SMS_EDLM":
                                        this.SMS_EDLM = xmlReader.ReadString();
                                        break;
                                }
                                if (xmlReader.EOF) break;
                            } while (xmlReader.LocalName != "Access");
                        break;

                        case "Directory":
                            int id = 0;
                            do
                            {
                                xmlReader.Read();
                                if (xmlReader.LocalName == "PhoneNo")
                                {
                                    do
                                    {
                                        xmlReader.Read();
                                        switch (xmlReader.LocalName)
                                        {
                                            case "ID":
                                                // IDs in the file start at 1, as XmlWrite writes
                                                // them. An ID outside 1..numOfPhoneNumbers makes the
                                                // next Number or Type index out of range.
                                                id = Convert.ToInt32(xmlReader.ReadString()) - 1;
                                                break;
                                            case "Number":
                                                PhoneNumbers[id].Number = xmlReader.ReadString();
                                                break;
                                            case "Type":
                                                PhoneNumbers[id].Type = (GSM_PNType)Convert.ToUInt32(xmlReader.ReadString());
                                                break;
                                        }

                                    } while (!xmlReader.EOF && (xmlReader.LocalName != "PhoneNo"));
                                }

                                if (xmlReader.EOF) break;
                            } while (xmlReader.LocalName != "Directory");
                            break;

                        case "Operation":
                            do
                            {
                                xmlReader.Read();
                                switch (xmlReader.LocalName)
                                {
                                    case "SWT":
                                        this.SWT = Convert.ToByte(xmlReader.ReadString());
                                        break;
                                    case "SEL":
                                        this.SEL = (GSM_SEL)Convert.ToUInt16(xmlReader.ReadString());
                                        break;
                                    case "RSSI":
                                        this.RSSI = Convert.ToByte(xmlReader.ReadString());
                                        break;
                                    case "MAL":
                                        this.MAL = Convert.ToByte(xmlReader.ReadString());
                                        break;
                                }
                                if (xmlReader.EOF) break;
                            } while (xmlReader.LocalName != "Operation");
                            break;

                        case "Faults_Warnings":
                            do
                            {
                                xmlReader.Read();
                                switch (xmlReader.LocalName)
                                {
                                    case "FTW_NoNanoCom":
                                        this.FTW_NoNanoCom = (FaultOptions)Convert.ToByte(xmlReader.ReadString());
                                        break;
                                    case "FTW_LowRSSI":
                                        this.FTW_LowRSSI = (FaultOptions)Convert.ToByte(xmlReader.ReadString());
                                        break;
                                    case "FTW_SMSWatchdog":
                                        this.FTW_SMSWatchdog = (FaultOptions)Convert.ToByte(xmlReader.ReadString());
                                        break;
                                }
                                if (xmlReader.EOF) break;
                            } while (xmlReader.LocalName != "Faults_Warnings");
                            break;
                        case "DataLogging":
                            do
                            {
                                xmlReader.Read();
                                switch (xmlReader.LocalName)
                                {
                                    case "LogIPAddress":
                                        this.Log_IP = Convert.ToUInt32(xmlReader.ReadString());
                                        break;
                                    case "LogPort":
                                        this.Log_Port = Convert.ToUInt16(xmlReader.ReadString());
                                        break;
                                    case "LogServerID":
                                        this.Log_ServerID = xmlReader.ReadString();
                                        break;
                                    case "LogServerPW":
                                        this.Log_ServerPW = xmlReader.ReadString();
                                        break;
                                    case "LogInterval":
                                        this.Log_Interval = Convert.ToUInt16(xmlReader.ReadString());
                                        break;
                                }
                            } while (!xmlReader.EOF && (xmlReader.LocalName != "DataLogging"));
                            break;
                    }
                } while (!xmlReader.EOF && (xmlReader.LocalName != GSMConfig.XmlNodeName));
            }
            #endregion XML I/O
        }
        #endregion GSM Module (XML, Editor)

		/// <summary>
        /// 
        /// </summary>
        public ErrorList Errors;

        /// <summary>
        /// The NanoLC's network address
        /// </summary>
        public uint BaseID;
        /// <summary>
        /// 
        /// </summary>
        public      bool BaseAllowsTransitions;
        /// <summary>
        /// Determines if the nanoLC's CPU has retentive data memory installed
        /// </summary>
        public bool BaseSupportsRetentive
        {
            get
            {
                // With no base row loaded the controller is taken to have no retentive memory.
                if (BaseConfigRow == null) return false; 
                return BaseConfigRow.SupportsRetentive;
            }
        }
        /// <summary>
        /// determines of the flowcharts compile differently because of the target nanoLC7 hardware. 
        /// </summary>
        public bool BaseAllowsTransitionsEx
        {
            get
            {
                if (BaseConfigRow == null) return false;
                return BaseConfigRow.AllowTransitions;
            }
        }

        /// <summary>
        /// the nanoLC CPU Specific hardware information.
        /// </summary>
        public NanoProject.DAL.ConfigurationDataSet.NanoModuleRow BaseConfigRow;

        /// <summary>
        /// configuration settings for nanoLC high speed counters
        /// </summary>
        public HighSpeedCounter[] HSC; 
        /// <summary>
        /// analog config(s)
        /// </summary>
        public AINModes[] AIN;
        /// <summary>
        /// analog scale factor(s)
        /// </summary>
        public short[] AINLowerScaleFactor;
        /// <summary>
        /// analog scale factor(s)
        /// </summary>
        public short[] AINUpperScaleFactor;
        /// <summary>
        /// analog config(s)
        /// </summary>
        public AINModes[] AOUT;
        /// <summary>
        /// analog scale factor(s)
        /// </summary>
        public short[] AOUTLowerScaleFactor;
        /// <summary>
        /// analog scale factor(s)
        /// </summary>
        public short[] AOUTUpperScaleFactor;
        /// <summary>
        /// Real Time Clock configuration
        /// </summary>
        public RTC_Config RealTimeClock;
        /// <summary>
        /// Modbus communication's configuration
        /// </summary>
        public ModbusConfig Modbus;
        /// <summary>
        /// Ethernet communication's configuration
        /// </summary>
        public EthernetConfig Ethernet;
        /// <summary>
        /// GSM communication's configuration
        /// </summary>
        public GSMConfig GSMConfiguration;
        /// <summary>
        /// Action to take on loss of communication to the OperatorPanel
        /// </summary>
        public FaultOptions OperatorPanelFault;
        /// <summary>
        /// Action to take on loss of communication to the Communcation Module
        /// </summary>
        public FaultOptions CommModuleFault;

        /// <summary>
        /// modules and their configuration
        /// </summary>
        public SortedList<ModuleTypes, ModuleConfig> ModuleConfigList;

        /// <summary>
        /// indicates whether the Com. slot holds the GSM module, which supports data logging
        /// </summary>
        public bool DataLoggingEnabled
        {
            get
            {
                // A com-slot HardwareID of 2 is the GSM module here, and HasGsmModule uses the
                // same test.
                return ModuleConfigList[ModuleTypes.ComSlot].HardwareID == 2;
            }
        }


        /// <summary>
        /// Initialize the modules data item counts & first indexes from the config rdataset
        /// </summary>
        /// <param name="configDS"></param>
        /// <returns></returns>
        public bool InitializeIOStats(System.Data.DataSet configDS)
        {
            NanoProject.DAL.ConfigurationDataSet nanoConfig = (NanoProject.DAL.ConfigurationDataSet)configDS;
            
            // This starts as an empty base config with all counts and indexes 0, so the base
            // itself gets first index 0 for every ordinary type.
            NanoConfig.ModuleConfig prevModule = new ModuleConfig(ModuleTypes.NanoBase);
            string modFilter;
            NanoProject.DAL.ConfigurationDataSet.NanoModuleRow[] rows;

            

            foreach (ModuleTypes modType in ModuleTypeList)
            {
                //if this module is not installed mark it so and zero-fill it
                if (ModuleConfigList[modType].HardwareID == 0)
                {
                    ModuleConfigList[modType].Count[DITypes.DIINPUT] = 0;
                    ModuleConfigList[modType].Count[DITypes.DIOUTPUT] = 0;
                    ModuleConfigList[modType].Count[DITypes.DIAIN] = 0;
                    ModuleConfigList[modType].Count[DITypes.DIAOUT] = 0;
                    ModuleConfigList[modType].Count[DITypes.DIHSC] = 0;
                    ModuleConfigList[modType].Count[DITypes.DIFLAG] = 0;
                    ModuleConfigList[modType].Count[DITypes.DIREGISTER] = 0;
                    ModuleConfigList[modType].Count[DITypes.DITMRCNTR] = 0;
                    ModuleConfigList[modType].Count[DITypes.DISYSFLAG] = 0;
                    ModuleConfigList[modType].Count[DITypes.DISYSREGISTER] = 0;
                    ModuleConfigList[modType].Count[DITypes.DIMESSAGE] = 0;
                    ModuleConfigList[modType].Description = String.Empty;
                    ModuleConfigList[modType].PartNumber = String.Empty;
                    ModuleConfigList[modType].ModelNumber = String.Empty;
                }//other wise get the data from the Authordata row for this module
                else
                {
                    // The lookup is by type ID and hardware ID. Exactly one matching row is
                    // required; zero rows or duplicate rows are both treated as an unknown module
                    // with all counts zeroed.
                    modFilter = String.Format("TypeID={0} AND HardwareID={1}"
                                    , ModuleTypeID[ModuleConfigList[modType].Type]
                                    , ModuleConfigList[modType].HardwareID);


                    rows = (NanoProject.DAL.ConfigurationDataSet.NanoModuleRow[])nanoConfig.NanoModule.Select(modFilter);

                    //if the module was found
                    if (rows.Length == 1)
                    {
                        ModuleConfigList[modType].Count[DITypes.DIINPUT] = rows[0].DINCount;
                        ModuleConfigList[modType].Count[DITypes.DIOUTPUT] = rows[0].DOUTCount;
                        ModuleConfigList[modType].Count[DITypes.DIAIN] = rows[0].AINCount;
                        ModuleConfigList[modType].Count[DITypes.DIAOUT] = rows[0].AOUTCount;
                        ModuleConfigList[modType].Count[DITypes.DIHSC] = rows[0].HSCCount;
                        ModuleConfigList[modType].Count[DITypes.DIFLAG] = rows[0].FlagCount;
                        ModuleConfigList[modType].Count[DITypes.DIREGISTER] = rows[0].RegisterCount;
                        ModuleConfigList[modType].Count[DITypes.DITMRCNTR] = rows[0].TmrCntrCount;
                        ModuleConfigList[modType].Count[DITypes.DISYSFLAG] = rows[0].SystemFlagCount;
                        ModuleConfigList[modType].Count[DITypes.DISYSREGISTER] = rows[0].SystemRegCount;
                        ModuleConfigList[modType].Count[DITypes.DIMESSAGE] = rows[0].MessageCount;
                        ModuleConfigList[modType].Description = rows[0].Description;
                        ModuleConfigList[modType].PartNumber = rows[0].PartNumber;
                        ModuleConfigList[modType].ModelNumber = rows[0].ModelNumber;

                    }
                    else // if the hardware module is unknown
                    {
                        ModuleConfigList[modType].Count[DITypes.DIINPUT] = 0;
                        ModuleConfigList[modType].Count[DITypes.DIOUTPUT] = 0;
                        ModuleConfigList[modType].Count[DITypes.DIAIN] = 0;
                        ModuleConfigList[modType].Count[DITypes.DIAOUT] = 0;
                        ModuleConfigList[modType].Count[DITypes.DIHSC] = 0;
                        ModuleConfigList[modType].Count[DITypes.DIFLAG] = 0;
                        ModuleConfigList[modType].Count[DITypes.DIREGISTER] = 0;
                        ModuleConfigList[modType].Count[DITypes.DITMRCNTR] = 0;
                        ModuleConfigList[modType].Count[DITypes.DISYSFLAG] = 0;
                        ModuleConfigList[modType].Count[DITypes.DISYSREGISTER] = 0;
                        ModuleConfigList[modType].Count[DITypes.DIMESSAGE] = 0;
                        ModuleConfigList[modType].Description = String.Empty;
                        ModuleConfigList[modType].PartNumber = String.Empty;
                        ModuleConfigList[modType].ModelNumber = String.Empty;
                    }
                }
                //calculate non-system indexes
                ModuleConfigList[modType].FirstIndex[DITypes.DIINPUT] = prevModule.FirstIndex[DITypes.DIINPUT] + prevModule.Count[DITypes.DIINPUT];
                ModuleConfigList[modType].FirstIndex[DITypes.DIOUTPUT] = prevModule.FirstIndex[DITypes.DIOUTPUT] + prevModule.Count[DITypes.DIOUTPUT];
                ModuleConfigList[modType].FirstIndex[DITypes.DIAIN] = prevModule.FirstIndex[DITypes.DIAIN] + prevModule.Count[DITypes.DIAIN];
                ModuleConfigList[modType].FirstIndex[DITypes.DIAOUT] = prevModule.FirstIndex[DITypes.DIAOUT] + prevModule.Count[DITypes.DIAOUT];
                ModuleConfigList[modType].FirstIndex[DITypes.DIHSC] = prevModule.FirstIndex[DITypes.DIHSC] + prevModule.Count[DITypes.DIHSC];
                ModuleConfigList[modType].FirstIndex[DITypes.DIFLAG] = prevModule.FirstIndex[DITypes.DIFLAG] + prevModule.Count[DITypes.DIFLAG];
                ModuleConfigList[modType].FirstIndex[DITypes.DIREGISTER] = prevModule.FirstIndex[DITypes.DIREGISTER] + prevModule.Count[DITypes.DIREGISTER];
                ModuleConfigList[modType].FirstIndex[DITypes.DITMRCNTR] = prevModule.FirstIndex[DITypes.DITMRCNTR] + prevModule.Count[DITypes.DITMRCNTR];

                //calculate system data indexes
                //System data items can only be stored in the base so these indexes are
                //calculated sequencially as the base is scanned, but the actual data is stored sequencially in modules 1..n
                if (modType == ModuleTypes.NanoBase)
                {
                    // The base's system flags are numbered after its ordinary flags. For example,
                    // a base with 32 flags puts system flag 0 at index 32. The system registers
                    // follow its registers the same way.
                    ModuleConfigList[modType].FirstIndex[DITypes.DISYSFLAG] = ModuleConfigList[modType].Count[DITypes.DIFLAG];
                    ModuleConfigList[modType].FirstIndex[DITypes.DISYSREGISTER] = ModuleConfigList[modType].Count[DITypes.DIREGISTER];
                }
                else
                {
                    // On the other modules the system indexes carry on from the previous module's
                    // system start plus its system count. This keeps the system numbering
                    // continuous across modules 1..n.
                    ModuleConfigList[modType].FirstIndex[DITypes.DISYSFLAG] = prevModule.FirstIndex[DITypes.DISYSFLAG] + prevModule.Count[DITypes.DISYSFLAG];
                    ModuleConfigList[modType].FirstIndex[DITypes.DISYSREGISTER] = prevModule.FirstIndex[DITypes.DISYSREGISTER] + prevModule.Count[DITypes.DISYSREGISTER];
                }
                ModuleConfigList[modType].FirstIndex[DITypes.DIMESSAGE] = prevModule.FirstIndex[DITypes.DIMESSAGE] + prevModule.Count[DITypes.DIMESSAGE];

                prevModule = ModuleConfigList[modType];
            }

            return true;
        }

        /// <summary>
        /// Gets a mis-match description for the configuration byte at the index argument
        /// </summary>
        /// <param name="binarySchema"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public string AddMisMatchDescription(byte binarySchema, int index)
        {
            // These ranges are byte offsets into the block written by ToByteBuf and must move with
            // it. For example, 11..46 covers the AIN modes plus the four bytes of scale factors
            // per channel.
            if (index < 4) return "Base ID";
            if (index < 5) return "Mismatched Base Fault Options";
            if (index < 6) return "Mismatched Date/Time Options";
            if (index < 7) return "Mismatched Time Zone";
            if (index < 11) return "Mismatched HSC Configuration";
            if (index < 47) return "Mismatched AIN Configuration";
            if (index < 52) return "Mismatched Modbus Configuration";
            if (index < 54) return "Mismatched I/O Slot 1";
            if (index < 56) return "Mismatched I/O Slot 2";
            if (index < 58) return "Mismatched I/O Slot 3";
            if (index < 60) return "Mismatched Option Slot 1";
            if (index < 62) return "Mismatched Option Slot 2";
            if (index < 64) return "Mismatched Com. Slot";
            if (index < 66) return "Mismatched Operator Panel";
            if (index < 83) return "Mismatched Ethernet Configuration";


            return "Mismatch in Reserved area";
        }


        /// <summary>
        /// Do the project's configured I/O Modules and the actual NanoLC's I/O Modules match.
        /// </summary>
        /// <param name="projectConfig"></param>
        /// <returns></returns>
        public bool IsEqualIOConfig(NanoConfig projectConfig)
        {
            foreach (ModuleTypes modType in ModuleTypeList)
            {
                // BaseSlot1 is left out of this comparison, so a difference in that slot alone
                // never fails the match.
                if (modType != ModuleTypes.BaseSlot1 && ModuleConfigList[modType].HardwareID != projectConfig.ModuleConfigList[modType].HardwareID)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Do the project's configured I/O Modules and the actual NanoLC's I/O Modules match.
        /// </summary>
        /// <param name="projectConfig"></param>
        /// <returns></returns>
        public bool IsEqualIOCount(NanoConfig projectConfig)
        {
            foreach (ModuleTypes modType in ModuleTypeList)
            {
                // Only slots installed in this hardware are compared. A slot that is empty here
                // passes whatever the project has.
                if (ModuleConfigList[modType].HardwareID != 0 && 
                    !ModuleConfig.IsIOCountEqual(ModuleConfigList[modType], projectConfig.ModuleConfigList[modType]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Checks whether this hardware can run the project config, adding an error for each mismatched module
        /// </summary>
        /// <param name="projectConfig"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        public bool IsHWSufficient(NanoConfig projectConfig, ErrorList errors)
        {
            // The result is true only if no error was added during this call. Errors that were
            // already in the list do not count.
            int oldCount = errors.Count;

            foreach (ModuleTypes modType in ModuleTypeList)
            {
                // if the project specifies a module
                if (projectConfig.ModuleConfigList[modType].HardwareID != 0)
                {
                    //if this is the base or a required module
                    switch (modType)
                    {
                        case ModuleTypes.NanoBase:
                        case ModuleTypes.IOSlot1:
                        case ModuleTypes.IOSlot2:
                        case ModuleTypes.IOSlot3:
                            // The base and I/O slots must match the project's I/O counts exactly.
                            // The com slot and display only fail when a module is present and its
                            // ID differs, so an absent one is allowed.
                            if (ModuleConfig.IsIOCountEqual(projectConfig.ModuleConfigList[modType], ModuleConfigList[modType]))
                                continue;
                            else
                                errors.Add(String.Format(Project_Resources.nanoLC_Config_MisMatchIOCount, ModuleNamesLocalized[modType]));
                            break;
                        case ModuleTypes.ComSlot:
                        case ModuleTypes.Display:
                            if (ModuleConfigList[modType].HardwareID == 0)
                                continue;
                            else if (ModuleConfigList[modType].HardwareID != projectConfig.ModuleConfigList[modType].HardwareID)
                                errors.Add(String.Format(Project_Resources.nanoLC_Config_MisMatchIOConfig, ModuleNamesLocalized[modType]));
                            break;
                    }
                }
            }

            return errors.Count == oldCount;
        }

        /// <summary>
        /// Gets missing modules.
        /// </summary>
        /// <param name="projectConfig"></param>
        /// <param name="missingModuleList"></param>
        public void GetMissingModules(NanoConfig projectConfig, ErrorList missingModuleList)
        {
            foreach (ModuleTypes modType in ModuleTypeList)
            {
                // if the project specifies a module
                if (projectConfig.ModuleConfigList[modType].HardwareID != 0)
                {
                    //if this is the base or a required module
                    switch (modType)
                    {
                        // The base is never reported missing; only the optional slots are checked.
                        case ModuleTypes.NanoBase:
                            break;
                        case ModuleTypes.IOSlot1:
                        case ModuleTypes.IOSlot2:
                        case ModuleTypes.IOSlot3:
                        case ModuleTypes.ComSlot:
                        case ModuleTypes.Display:
                            if (ModuleConfigList[modType].HardwareID == 0)
                                missingModuleList.Add(NanoConfig.ModuleNamesLocalized[modType]);

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Does the new config have any deletions
        /// </summary>
        /// <param name="moduleType"></param>
        /// <param name="newConfig"></param>
        /// <returns></returns>
        public bool NewConfigHasDeletions(ModuleTypes moduleType, NanoConfig newConfig)
        {
            return ModuleConfigList[moduleType].HasDeletions(newConfig.ModuleConfigList[moduleType]);
        }
        /// <summary>
        /// Does the new config have any deletions
        /// </summary>
        /// <param name="moduleConfig"></param>
        /// <returns></returns>
        public bool NewConfigHasDeletions(ModuleConfig moduleConfig)
        {
            return ModuleConfigList[moduleConfig.Type].HasDeletions(moduleConfig);
        }
        /// <summary>
        /// Do the module configs have the same numbers of data items
        /// </summary>
        /// <param name="moduleType"></param>
        /// <param name="newConfig"></param>
        /// <returns></returns>
        public bool IsModuleConfigEqual(ModuleTypes moduleType, NanoConfig newConfig)
        {
            return ModuleConfigList[moduleType].IsDataItemCountEqual(newConfig.ModuleConfigList[moduleType]);
        }
        /// <summary>
        /// Do the module configs have the same numbers of IO data items
        /// </summary>
        /// <param name="moduleConfig"></param>
        /// <returns></returns>
        public bool IsModuleConfigEqual(ModuleConfig moduleConfig)
        {
            return ModuleConfigList[moduleConfig.Type].IsIOCountEqual(moduleConfig);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="type"></param>
        /// <param name="destConfig"></param>
        public void CopyModuleConfigTo(ModuleTypes type, NanoConfig destConfig)
        {
            
            this.ModuleConfigList[type].CopyTo(destConfig.ModuleConfigList[type]);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="moduleConfig"></param>
        public void CopyModuleConfigTo(ModuleConfig moduleConfig)
        {
            this.ModuleConfigList[moduleConfig.Type].CopyTo(moduleConfig);
        }


        /// <summary>
        /// Calculate First Indexes following loading a module config
        /// </summary>
        public void ReCalculateFirstIndexes()
        {
            for (int ii = 0; ii < ModuleTypeList.Length; ++ii)
            {
                foreach (DITypes ditype in ModuleConfig.DITypeList)
                {
                    //if this is the base calculate the system indexes
                    if (ModuleTypeList[ii] == ModuleTypes.NanoBase)
                    {
                        switch (ditype)
                        {
                            case DITypes.DISYSFLAG:
                                // The base is always ModuleTypeList[0]. Its system indexes start
                                // after its own flags and registers, and every other type starts
                                // at 0.
                                ModuleConfigList[ModuleTypeList[0]].FirstIndex[ditype] = ModuleConfigList[ModuleTypeList[0]].Count[DITypes.DIFLAG];
                                break;
                            case DITypes.DISYSREGISTER:
                                ModuleConfigList[ModuleTypeList[0]].FirstIndex[ditype] = ModuleConfigList[ModuleTypeList[0]].Count[DITypes.DIREGISTER];
                                break;
                            default:
                                ModuleConfigList[ModuleTypeList[0]].FirstIndex[ditype] = 0;
                                break;
                        }
                        continue;
                    }
                    //otherwise calculate the starts for base and io modules (FirstIndex + Count)
                    ModuleConfigList[ModuleTypeList[ii]].FirstIndex[ditype] 
                        = ModuleConfigList[ModuleTypeList[ii-1]].FirstIndex[ditype] + ModuleConfigList[ModuleTypeList[ii-1]].Count[ditype];
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool HasRealTimeClock()
		{
            // The NanoBase CPU always has a clock on board.
            return true;
		}
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool HasComModule()
        {
            return ModuleConfigList[ModuleTypes.ComSlot].HardwareID != 0;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool HasGsmModule()
        {
            return ModuleConfigList[ModuleTypes.ComSlot].HardwareID == 2;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool HasAnyHSCEnabled()
        {
            bool retval = false;
            foreach (HighSpeedCounter hsc in this.HSC)
            {
                if (hsc.Mode != HSCModes.Disabled)
                {
                    retval = true;
                    break;
                }
            }
            return retval;

        }

        /// <summary>
        /// Gets the maximum allowed number of data items for a particular type.
        /// </summary>
        /// <param name="diType"></param>
        /// <returns></returns>
        public int GetMaxDICount(DITypes diType)
        {
            switch (diType)
            {
                //Base data items
                case DITypes.DIFLAG:
                    // These limits come from the base row, so it must be set before this is called
                    // or a null reference is thrown. DIFKEY is only bounded here.
                    return Convert.ToInt32(BaseConfigRow.FlagCount);
                case DITypes.DIREGISTER:
                    return Convert.ToInt32(BaseConfigRow.RegisterCount);
                case DITypes.DITMRCNTR:
                    return Convert.ToInt32(BaseConfigRow.TmrCntrCount);
                case DITypes.DIFKEY:
                    return Convert.ToInt32(BaseConfigRow.FKeyCount);
                case DITypes.DIMESSAGE:
                    return Convert.ToInt32(BaseConfigRow.MessageCount);

                //IO Module data items
                case DITypes.DIINPUT:
                    return Limits.Max_Inputs;
                case DITypes.DIOUTPUT:
                    return Limits.Max_Outputs;
                case DITypes.DIAIN:
                    return Limits.Max_AnalogIns;
                case DITypes.DIAOUT:
                    return Limits.Max_AnalogOuts;
                case DITypes.DIHSC:
                    return Limits.Max_HSCs;
            }

            //default return value
            return 0;
        }

        /// <summary>
        /// Gets the maximum number charts.
        /// </summary>
        /// <returns></returns>
        public int GetMaxNumberCharts()
        {
            return Convert.ToInt32(BaseConfigRow.FlowchartCount);
        }
        /// <summary>
        /// Gets the maximum number blocks.
        /// </summary>
        /// <returns></returns>
        public int GetMaxNumberBlocks()
        {
            return Convert.ToInt32(BaseConfigRow.BlockCount);
        }
        /// <summary>
        /// Gets the maximum compile size.
        /// </summary>
        /// <returns></returns>
        public int GetMaxCompileSize()
        {
            return Convert.ToInt32(BaseConfigRow.MaxCompileSize);
        }

        /// <summary>
        /// DumpModules
        /// </summary>
        private void  DumpModules()
        {
            foreach (ModuleTypes modType in ModuleTypeList)
            {
                System.Diagnostics.Debug.WriteLine(modType.ToString());            
            }
        }
        /// <summary>
        /// DumpCounts
        /// </summary>
        private void DumpCounts()
        {
            foreach (ModuleTypes modType in ModuleTypeList)
            {
                System.Diagnostics.Debug.WriteLine(ModuleConfigList[modType].DumpCounts());
            }

        }
        /// <summary>
        /// DumpStarts
        /// </summary>
        private void DumpStarts()
        {
            foreach (ModuleTypes modType in ModuleTypeList)
            {
                System.Diagnostics.Debug.WriteLine(ModuleConfigList[modType].DumpStarts());
            }

        }


    }
}
