namespace NanoFlashUpdater
{
    //// 
    //// Summary:
    ////     C# interface definition of the _FM functions. IFlashMagic interface to use
    ////     for regular builds.
    internal interface IFlashMagic
    {
        // Summary:
        //     Returns the current version of the FlashMagic application. It also returns
        //     sub-version numbers (such as C.####) for more info.
        //
        // Returns:
        //     Result code
        nint Version();

        // Summary:
        //     Selects from the given mode value the debug mode and then logs what that debug
        //     mode is storing it in the file at the location specified.
        //
        // Parameters:
        //   mode:
        //     FM_NO_DEBUG 0, FM_DEBUG_SPECIFY_PATH 1, FM_DEBUG_ALL 4.
        //
        //   path:
        //     The directory path for the debug file location.
        //
        // Returns:
        //     Result code
        nint SelectDebugMode(int mode, string path);
        //
        // Summary:
        //     Change the communications timeout values. Default values are: • Short Timeout:
        //     50ms • Long Timeout: 500ms Both in milliseconds.
        //
        // Parameters:
        //   shortTimeout:
        //     Short timeout (in milliseconds)
        //
        //   longTimeout:
        //     Long timeout (in milliseconds)
        void SetTimeouts(uint shortTimeout, uint longTimeout);
        //
        // Summary:
        //     Erases the target device flash memory to prepare for a programing operation.
        //
        // Parameters:
        //   mode:
        //     1 = Erase by block See the blocks parameter for more info 2 = Erase chip And
        //     erases the entire flash memory 3 = Erase Boot Sector And erases all on-chip
        //     flash memory except the boot sector. This includes protected flash sectors.
        //
        //   blocks:
        //     Block list list of flash blocks to erase. Specified as a 32-bit word, each
        //     bit corresponds to a block. The LSB corresponds to Block 0, then Block 1, then
        //     Block 2, etc. The blocks parameter is used to specify which blocks will be
        //     erased. Any blocks that are protected will not be erased. Flash memory blocks
        //     end up being directly connected to part specific flash sectors on target devices.
        //
        //   protectisp:
        //     Protect ISP command the Protect ISP command to on, which forbids ISP access
        //     to the target device when you connect to it.
        //
        //   progressCallBack:
        //     Function pointer to a callback function which returns feedback about the erase
        //     progress and on completion
        //
        //   callbackparam:
        //     Contains data that will be passed into the callback function
        //
        // Returns:
        //     Result code
        nint Erase(int mode, uint blocks, int protectisp, FlashMagic.ProgressCallBack progressCallBack, nint callbackparam, string path);

        //
        // Summary:
        //     Restores communication timeouts to the default (initial) values ( Short Timeout:
        //     50ms • Long Timeout: 500ms).
        void SetDefaultTimeouts();
        //
        // Summary:
        //     Program the target with the data supplied. Data variations are changed via
        //     the options parameter. For example: FM_OPT_NO_INT_CKSUM If Bit 1 is set; Internal
        //     checksum generated and programmed.
        //
        // Parameters:
        //   path:
        //     Path+filename of the Intel Hex or Motorola S-Record file to program to the
        //     target device.
        //
        //   checksums:
        //     Calculated using the operators FM_CHECKSUM_DISABLED (0), FM_CHECKSUM_ARM (1),
        //     or FM_CHECKSUM_JTAG (2).
        //
        //   fill:
        //     Reduce programming time by filling unprogrammed gaps with FillByte.
        //
        //   fillbyte:
        //     Reduce programming time by filling unprogrammed gaps with FillByte.
        //
        //   protectisp:
        //     Protect ISP access to the target device after programming or not.
        //     
        //     To turn the protect ISP flag on pass in 1, or to turn it off pass in 0.
        //
        //   jitcmd:
        //     Pass an empty string for now. Currently frozen for reasons of a pending update.
        //
        //   jitoptions:
        //     Pass an empty string for now. Currently frozen for reasons of a pending update.
        //
        //   jittimeout:
        //     Pass 0 for now. Currently frozen for reasons of a pending update.
        //
        //   finishopt:
        //     Specify what to do after program is finished. Possible options:
        //
        //     FM_FINISH_NONE 0 Do nothing.
        //
        //     FM_FINISH_RELEASE 1 Release ISP mode like a reset, allowing
        //     code to run.
        //
        //     FM_FINISH_THUMB 2 Release ISP mode to run a thumb program. When
        //     used ISP will place the processor into thumb mode on release.
        //
        //     FM_FINISH_VERIFY 4 Verify (internal - avoid using).
        //
        //     FM_FINISH_STREAM 8 Switch to the given printf stream.
        //
        //   options:
        //     Data variations should be applied via this parameter.
        //
        //     FM_IGNORE_CHECKSUM_LOCATIONS = 2
        //
        //   progressCallBack:
        //     Function pointer to a callback function which returns feedback about the program
        //     progress and on completion
        //
        //   callbackparam:
        //     Contains data that will be passed into the callback function
        //
        // Returns:
        //     Result code
        nint Program(string path, int checksums, int fill, byte fillbyte, int protectisp, string jitcmd, string jitoptions, int jittimeout, int finishopt, uint options, FlashMagic.ProgressCallBack progressCallBack, nint callbackparam);

        //
        // Summary:
        //     Verify the target device has been programmed successfully with the data.
        //
        // Parameters:
        //   path:
        //     Path+filename of the Intel Hex or Motorola S-Record file that was programmed
        //     to the target device. Which will be compared to see if the verification is
        //     successful.
        //
        //   ignorechecksumlocs:
        //     Verify data. Only set this to true when verifying non-TI files only.
        //
        //   progressCallBack:
        //     Function pointer to a callback function which returns feedback about the program
        //     progress and on completion
        //
        //   callbackparam:
        //     Contains data that will be passed into the callback function
        //
        // Returns:
        //     Result code
        nint Verify(string path, int ignorechecksumlocs, FlashMagic.ProgressCallBack progressCallBack, nint callbackparam);

        //
        // Summary:
        //     Reset the target device
        //
        // Parameters:
        //   type:
        //     1 Hardware Reset Toggles the RTS/CLEAR line (if enabled) to force the device
        //     to reset.
        //
        //     2 Software Reset Sends a command to the processor that it should reset itself.
        //     No response is expected from the processor.
        //
        //     3 XP Go Reset Sends a special command. No response is
        //     expected from the processor but an external debugger can detect this reset.
        //
        //     4 XP System Lock A proprietary system lock system can be implemented on LPC2000
        //     devices using XP. This lock can only be unlocked by XP.
        //
        //     5 No Reset The target device will remain unchanged. The target will not be
        //     rebooted.
        //
        //   address:
        //     This address value is a breakpoint address, which all the resets will stop
        //     at if the address is hit during execution. If the address value is zero (0)
        //     then no breakpoint is being used.
        //
        //   options:
        //     Reset options.
        //
        // Returns:
        //     Result code
        nint Reset(int type, uint address, uint options);

        //
        // Summary:
        //     Disconnect from the target to release the serial port. Call this to finish
        //     an entire operation.
        //
        // Returns:
        //     Result code
        nint Disconnect();
    }
}
