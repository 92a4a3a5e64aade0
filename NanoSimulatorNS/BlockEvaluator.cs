/*
 * Runs one flowchart block against a NanoSimulator's runtime data and returns the block's outcome.
 * For compare, decision and enable blocks that outcome is the tested condition, and for most other
 * blocks it is true. Evaluate dispatches on the block's type to a per-type method. Compare, move
 * and math blocks read operands through the simulator and unpack packed time and date values into
 * plain seconds, milliseconds or day counts. Move and math then clamp and repack the result for
 * the destination's type before writing it back, and set or clear the overflow and divide-by-zero
 * system flags. Control and rung-end blocks change item bits and accumulators, and message blocks
 * fill the operator display under a lock.
 */
using System;
using System.Text;
using Utilities;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.Rules;

namespace NanoSimulatorNS
{
    /// <summary>
    /// Holds only the project; all per-scan state lives in the simulator passed to each call, so
    /// one instance can evaluate blocks for any simulator of that project.
    /// </summary>
    public class BlockEvaluator
    {
        /// <summary>
        /// Supplies the analog-output scale limits and the first system flag index used when
        /// writing the overflow and divide-by-zero flags.
        /// </summary>
        private IProject _project;

        public BlockEvaluator(IProject project)
        {
            _project = project;
        }

        /// <summary>
        /// This is the function to call when the primary task is evaluting a block and all
        /// of its various results (status bit assignment, etc.).
        /// </summary>
        /// <param name="block"></param>
        /// <param name="simulator"></param>
        /// <returns></returns>
        public virtual bool Evaluate(BlockBase block, NanoSimulator simulator)
        {
            // Stays false for any block type with no case below, so Evaluate returns false for
            // those, the same as for a Wait block.
            bool result = false;

            switch (block.Type)
            {
                case BlockTypes.Control:
                    // Each case casts with as, so a block whose Type does not match its class
                    // reaches the handler as null.
                    result = EvaluateControl(block as ControlBlock, simulator);
                    break;
                case BlockTypes.Compare:
                    result = EvaluateCompare(block as CompareBlock, simulator);
                    break;
                case BlockTypes.Decision:
                    result = EvaluateDecision(block as DecisionBlock, simulator);
                    break;
                case BlockTypes.Enable:
                    result = EvaluateEnable(block as EnableBlock, simulator);
                    break;
                case BlockTypes.Message:
                    result = EvaluateMessage(block as MessageBlock, simulator);
                    break;
                case BlockTypes.Move:
                    result = EvaluateMove(block as MoveBlock, simulator);
                    break;
                case BlockTypes.Wait:
                    result = EvaluateWait(block as WaitBlock, simulator);
                    break;
                case BlockTypes.RungEnd:
                    result = EvaluateRungEnd(block as RungEndBlock, simulator);
                    break;
                case BlockTypes.Math:
                    result = EvaluateMath(block as MathBlock, simulator);
                    break;
                case BlockTypes.NoOp:
                    // NoOp blocks have no action of their own and go through the two-destination
                    // path, which returns true.
                    result = EvaluateTwoDestination(block as TwoDestinationBlock, simulator);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Base case shared by the one- and two-destination evaluators; it does nothing and always
        /// returns true.
        /// </summary>
        public bool EvaluateBlockBase(BlockBase block, NanoSimulator simulator)
        {
            return true;
        }

        public bool EvaluateOneDestination(OneDestinationBlock block, NanoSimulator simulator)
        {
            return EvaluateBlockBase(block, simulator);
        }

        public bool EvaluateTwoDestination(TwoDestinationBlock block, NanoSimulator simulator)
        {
            return EvaluateBlockBase(block, simulator);
        }

        public bool EvaluateCompare(CompareBlock block, NanoSimulator simulator)
        {
            // Raw operand values come from the simulator; masking, unpacking and unit conversion
            // all happen in EvaluateCompareExpression.
            long value1 = simulator.GetOperandValue(block.Expression.FirstOperand);
            long value2 = simulator.GetOperandValue(block.Expression.SecondOperand);

            return EvaluateCompareExpression(block, value1, value2);
        }

        #region Operand Conversion and Evaluation Functions
        /// <summary>
        /// This is the primary function that evaluates the operand values of the
        /// compare block and then compares them according to the operator type.
        /// 
        /// </summary>
        /// <param name="block"></param>
        /// <param name="operand1Value">First kernel-level operand value; 0..#'s</param>
        /// <param name="operand2Value">Second kernel-level operand's value</param>
        /// <returns></returns>
        public static bool EvaluateCompareExpression(
            CompareBlock block,
            long operand1Value,
            long operand2Value)
        {
            ExpressionOperand op1 = block.Expression.FirstOperand;
            ExpressionOperand op2 = block.Expression.SecondOperand;

            //
            // We check for bit-string parameters (Word) and mask all 32-bits appropriately.
            // Integer, BCD, etc. are not affected by this because of the PLC's mask.
            //
            bool bRegularIntegers = true;
            // Masking applies only when the second operand is a Date or Time constant; the first
            // operand's type is not checked. The ignore flags come from that constant and clear
            // the same byte in both values, so the ignored field can never make them differ. The
            // values then stay packed and are compared as they are, with larger units sitting in
            // higher bytes.
            if (op2.DiType == DITypes.DICONSTANT &&
                (op2.DiSubType == DISubTypes.Date || op2.DiSubType == DISubTypes.Time))
            {
                // Don't convert whole numbers...
                bRegularIntegers = false;

                // Must BitWise-AND up to 32-bit limit because the values are 64-bit (could be negative)...
                if ((op2.Ignores & ExpressionOperand.IgnoreFields.Day) != 0 || (op2.Ignores & ExpressionOperand.IgnoreFields.Second) != 0)   // Ignore left-most byte (mask it out) if requested
                {
                    // Clears bits 0-7, the byte that ConvertHMSToInt reads as seconds and
                    // ConvertDateToInt as the day; for example 0x010203 becomes 0x010200. The cast
                    // to int keeps only the low 32 bits.
                    operand1Value = (int)(operand1Value & 0x00000000FFFFFF00);
                    operand2Value = (int)(operand2Value & 0x00000000FFFFFF00);
                }
                if ((op2.Ignores & ExpressionOperand.IgnoreFields.Month) != 0 || (op2.Ignores & ExpressionOperand.IgnoreFields.Minute) != 0)   // Ignore 2nd byte (mask it out) if requested
                {
                    // Clears bits 8-15, the minutes or month byte: 0x010203 becomes 0x010003.
                    operand1Value = (int)(operand1Value & 0x00000000FFFF00FF);
                    operand2Value = (int)(operand2Value & 0x00000000FFFF00FF);
                }
                if ((op2.Ignores & ExpressionOperand.IgnoreFields.Year) != 0 || (op2.Ignores & ExpressionOperand.IgnoreFields.Hour) != 0)   // Ignore 3rd byte (mask it out) if requested
                {
                    // Clears bits 16-23, the hours or year byte: 0x010203 becomes 0x000203.
                    operand1Value = (int)(operand1Value & 0x00000000FF00FFFF);
                    operand2Value = (int)(operand2Value & 0x00000000FF00FFFF);
                }
            }
            
            //
            // Only convert values if we're using regular integer
            // values because the comparison of bit-strings doesn't really
            // care what the format is, just make sure to mask
            // the value properly.
            //
            if (bRegularIntegers)
            {
                // If either side is in milliseconds, time values on both sides are scaled so their
                // units match: an HrsMinSec value of 0x000001 becomes 1000 and equals an MSec
                // value of 1000. Without this, one second would compare equal to one millisecond.
                bool msecPrecision = false;
                if (op1.DiSubType == DISubTypes.MSec || op2.DiSubType == DISubTypes.MSec)
                {
                    msecPrecision = true;
                }

                operand1Value = ConvertOperandToMathInt(operand1Value, block.Expression.FirstOperand.DiSubType, msecPrecision);
                operand2Value = ConvertOperandToMathInt(operand2Value, block.Expression.SecondOperand.DiSubType, msecPrecision);
            }
            

            // Every comparison below uses the values as converted or masked above.
            switch (block.Expression.Operator.Type)
            {
                case CompareOperator.OpTypes.Equal:
                    return (operand1Value == operand2Value);

                case CompareOperator.OpTypes.Greater:
                    return (operand1Value > operand2Value);

                case CompareOperator.OpTypes.Less:
                    return (operand1Value < operand2Value);

                case CompareOperator.OpTypes.GreaterOrEqual:
                    return (operand1Value >= operand2Value);

                case CompareOperator.OpTypes.LessOrEqual:
                    return (operand1Value <= operand2Value);

                case CompareOperator.OpTypes.NotEqual:
                    return (!(operand1Value == operand2Value));

                case CompareOperator.OpTypes.IsEven:
                    // Tests only the first operand's lowest bit after conversion; the second
                    // operand is read but not used here. Negative values give the right answer
                    // because two's complement keeps parity in the low bit.
                    return ((operand1Value & 0x0000000000000001) == 0);

                default:
                    break;
            }

            // An operator type with no case falls through to here and counts as true.
            return true;
        }


        //
        // Doing a bunch of operations on bit-stream data-types (which represent a
        // ton of different things) is a fool's errand.
        // This is a mess but it's the basic flow that we need...
        //
        private static long ConvertOperandToMathInt(long operandValue, DISubTypes diSubType, bool useMsecPrecision)
        {
            // Time and HrsMinSec share the hours-minutes-seconds packing and both become a count
            // of seconds, or milliseconds when useMsecPrecision is set; Date becomes a day count;
            // every other subtype, including MSec and Integer, passes through unchanged.
            switch (diSubType)
            {
                case DISubTypes.Time:
                case DISubTypes.HrsMinSec:
                    operandValue = ConvertHMSToInt(operandValue, useMsecPrecision);
                    break;
                case DISubTypes.Date:
                    operandValue = ConvertDateToInt(operandValue);
                    break;
            }

            return operandValue;
        }

        #region Conversion Functions
        //
        // A few basic rules:
        // 1. Data Types that are already integers or count only require a sign-check after the
        //    operation.
        // 2. Time-of-Day, Hours-and-Minutes and Minutes-and-Seconds data types have more involved
        //    operations due to the format of the data.  The data our parameters is unwound and placed
        //    into an integer #of seconds (or with HrsMinsSecs elapsed time then the hh gets its fractional processing).
        // 3. Because the PLC doesn't really handle dates except as integer date offsets relative to the EPOCH,
        //    we need to convert an incoming integer into such data and back again.
        // 4. Days-of-the-week is never an input, only an internal value.  An extra step could prevent
        //    setting it by the user; it's not important for the simulator but it should be trapped in
        //    the UI.
        //
        private static long ConvertHMSToInt(long value, bool inMilliseconds)
        {
            long result = 0;
            // Bits 0-7 hold seconds, 8-15 minutes and 16-23 hours. Example: 0x010203 gives 1 h, 2
            // min and 3 s, which is 3723 seconds, or 3723000 with milliseconds. Bits above 23 are
            // dropped.
            long seconds = value & 0x0000FF;
            long minutes = (value & 0x00FF00) >> 8;
            long hours = (value & 0xFF0000) >> 16;

            // cheat and add fractional time to seconds...
            int factor = inMilliseconds ? 1000 : 1;

            result = seconds * factor;
            result += (minutes * 60) * factor;
            result += (hours * 3600) * factor;

            return result;
        }

        /// <summary>
        /// Reverses ConvertHMSToInt for a seconds count: 3723 gives 1 h with 123 left, then 2 min
        /// and 3 s, packed as (1&lt;&lt;16)+(2&lt;&lt;8)+3 = 0x010203. Hours are not limited to a
        /// byte, so a large input spills into bits above 23.
        /// </summary>
        private static long ConvertIntToHMS(long value)
        {
            long result = 0;

            long hours, minutes, seconds;
            long intValue = value;

            hours = intValue / 3600;
            intValue = intValue % 3600;

            minutes = intValue / 60;
            seconds = intValue % 60;

            result = (hours << 16) + (minutes << 8) + seconds;

            return result;
        }

        private static long ConvertDateToInt(long value)
        {
            // Zero or negative input keeps MIN_DATE, so it yields the day count of MIN_DATE
            // relative to DAY_ONE.
            DateTime operandAsDate = MathRules.MIN_DATE;

            //
            // (This is odd) We're converting std. date (always 30-May-1984) to an actual date and
            // it looks like we should use the current millennia...
            // 
            if (value > 0)
            {
                // Year sits in bits 16-23, month in 8-15 and day in 0-7, the layout
                // ConvertResultToDate produces. A month or day out of range makes the DateTime
                // constructor throw ArgumentOutOfRangeException.
                int year = (int)((value & 0xFF0000) >> 16);
                int month = (int)((value & 0x00FF00) >> 8);
                int day = (int)(value & 0x0000FF);

                // The stored year is only a remainder; adding the current year rounded down to a
                // multiple of 1000 rebuilds a full year, so the result depends on the system
                // clock.
                year += (DateTime.Now.Year / 1000) * 1000;

                operandAsDate = new DateTime(year, month, day);
            }

            // The result is whole days from DAY_ONE, the same scale ConvertResultToDate adds back.
            TimeSpan ts = operandAsDate.Subtract(MathRules.DAY_ONE);

            return ts.Days;
        }

        /// <summary>
        /// Turns a day count from DAY_ONE into the packed date format, clamping to MIN_DATE or
        /// MAX_DATE and reporting overflow whenever it clamps.
        /// </summary>
        private long ConvertResultToDate(long value, out bool overflow)
        {
            overflow = false;
            long result = 0;
            DateTime resultDate = DateTime.Now;

            // Negative counts and counts above MAX_NUMBER_OF_DAYS clamp without calling AddDays;
            // the date comparisons in the else branch catch anything that is still outside the
            // limits.
            if (value < 0)
            {
                overflow = true;
                resultDate = MathRules.MIN_DATE;
            }
            else if (value > MathRules.MAX_NUMBER_OF_DAYS)
            {
                overflow = true;
                resultDate = MathRules.MAX_DATE;
            }
            else
            {
                resultDate = MathRules.DAY_ONE.AddDays((double)value);

                //
                // Check both limits...
                //
                if (DateTime.Compare(resultDate, MathRules.MIN_DATE) < 0)
                {
                    resultDate = MathRules.MIN_DATE;
                    overflow = true;
                }
                else if (DateTime.Compare(resultDate, MathRules.MAX_DATE) > 0)
                {
                    resultDate = MathRules.MAX_DATE;
                    overflow = true;
                }
            }
            
            //
            // Convert to our format: To save on msecs we only use the last 3 digits of the year...
            // Use the millenium ago because that's what the PLC does (1984 => 0984).
            //
            int millenium = resultDate.Year / 1000;
            // Only the year modulo 1000 is kept. Example: a year remainder of 7, month 2 and day 9
            // packs to (7<<16)|(2<<8)|9 = 0x070209.
            int yearThisMillenium = resultDate.Year - (millenium * 1000);
            int month = resultDate.Month;
            int day = resultDate.Day;

            result = (yearThisMillenium << 16) | (month << 8) | day;

            return result;
        }

        /// <summary>
        /// Clamps to MIN_INT..MAX_INT; a clamped value sets overflow, and an in-range value passes
        /// through unchanged.
        /// </summary>
        private long ConvertResultToInteger(long value, out bool overflow)
        {
            overflow = false;
            if (value < MathRules.MIN_INT)
            {
                overflow = true;
                value = MathRules.MIN_INT;
            }
            else if (value > MathRules.MAX_INT)
            {
                overflow = true;
                value = MathRules.MAX_INT;
            }
            return value;
        }
		
        /// <summary>
        /// Turns seconds, or milliseconds when useMsecPrecision is set, into packed
        /// hours-minutes-seconds. Example: 62500 with milliseconds becomes 62 seconds, then
        /// 0x000102; integer division drops the sub-second part.
        /// </summary>
        private long ConvertResultToHrsMinSec(long value, bool useMsecPrecision, out bool overflow)
        {
            overflow = false;
            // The lower limit is checked before any division by 1000 and the upper limit after it;
            // a value below MIN_HMS is clamped and never scaled.
            if (value < MathRules.MIN_HMS)
            {
                overflow = true;
                value = MathRules.MIN_HMS;
            }
            else
            {
                if (useMsecPrecision)
                {
                    value /= 1000; 
                }
                
                if (value > MathRules.MAX_HMS)
                {
                    overflow = true;
                    value = MathRules.MAX_HMS;
                }
            }

            // Convert Elapsed Seconds to hh.mm.ss
            return (ConvertIntToHMS(value));
        }

        /// <summary>
        /// Returns milliseconds: a seconds-based value is multiplied by 1000 first, so 62 becomes
        /// 62000. As with HrsMinSec, MIN_MSECS is checked before scaling and MAX_MSECS after.
        /// </summary>
        private long ConvertResultToMsec(long value, bool useMsecPrecision, out bool overflow)
        {
            overflow = false;
            if (value < MathRules.MIN_MSECS)
            {
                overflow = true;
                value = MathRules.MIN_MSECS;
            }
            else
            {
                if (!useMsecPrecision)
                {
                    value *= 1000;
                }

                if (value > MathRules.MAX_MSECS)
                {
                    overflow = true;
                    value = MathRules.MAX_MSECS;
                }
            }

            return value;
        }

        /// <summary>
        /// Time of day wraps around instead of clamping, so overflow always stays false.
        /// </summary>
        private long ConvertResultToTimeOfDay(long value, bool useMsecPrecision, out bool overflow)
        {
            overflow = false;

            if (useMsecPrecision)
            {
                value /= 1000;
            }

            // C# % keeps the sign of the dividend, so a negative remainder is moved into range by
            // adding one day: -10 becomes SECS_PER_DAY - 10, ten seconds before the end of the
            // day.
            value %= MathRules.SECS_PER_DAY;
            if (value < 0)
            {
                value = MathRules.SECS_PER_DAY + value;
            }

            // Convert Elapsed Seconds to hh.mm.ss
            return (ConvertIntToHMS(value));
        }

        /// <summary>
        /// Wraps into 0..6 and never reports overflow. Example: 10 gives 3, and -3 stays -3 after
        /// %, then 7 + -3 gives 4.
        /// </summary>
        private long ConvertResultToDayOfWeek(long value, out bool overflow)
        {
            overflow = false;
            value %= 7;
            if (value < 0)
            {
                value = 7 + value;
            }
            return value;
        }

        private long ConvertResultToCounter(long value, out bool overflow)
        {
            // Counters are just constrained.
            overflow = false;
            if (value < MathRules.MIN_COUNTER)
            {
                overflow = true;
                value = MathRules.MIN_COUNTER;
            }
            else if (value > MathRules.MAX_COUNTER)
            {
                overflow = true;
                value = MathRules.MAX_COUNTER;
            }
            return value;
        }

        /// <summary>
        /// Clamps to the per-channel limits in the project's configuration, indexed by the
        /// destination's logical index.
        /// </summary>
        private long ConvertResultToAnalogOutput(int logicalIndex, long value, out bool overflow)
        {
            overflow = false;

            //
            // It's definitely possible that some horrible bad-coding
            // has messed up the indexes used on AO's.
            //
            long minVal, maxVal;
            // Each scale array is bounds-checked on its own; an index outside either one throws
            // instead of clamping, which ends the move or math block before anything is written.
            if (logicalIndex >= 0 && logicalIndex < _project.Configuration.AOUTLowerScaleFactor.Length)
            {
                minVal = _project.Configuration.AOUTLowerScaleFactor[logicalIndex];
            }
            else
            {
                throw new Exception(string.Format("AOUT logical index out of bounds:  {0}", logicalIndex));
            }

            if (logicalIndex >= 0 && logicalIndex < _project.Configuration.AOUTUpperScaleFactor.Length)
            {
                maxVal = _project.Configuration.AOUTUpperScaleFactor[logicalIndex];
            }
            else
            {
                throw new Exception(string.Format("AOUT logical index out of bounds:  {0}", logicalIndex));
            }

            if (value < minVal)
            {
                overflow = true;
                value = minVal;
            }
            else if (value > maxVal)
            {
                overflow = true;
                value = maxVal;
            }

            return value;
        }
        #endregion
        #endregion

        /// <summary>
        /// Copies one operand into another, converting between data types on the way. The source is
        /// unpacked to a plain number, then repacked and clamped for the destination by the same
        /// path EvaluateMath uses for its result. Example: an HrsMinSec source of 0x000102 becomes
        /// 62 and, moved into an MSec destination, 62000.
        /// </summary>
        public bool EvaluateMove(MoveBlock block, NanoSimulator simulator)
        {
            ExpressionOperand source = block.Expression.OperandFrom;
            ExpressionOperand destination = block.Expression.OperandTo;

            bool msecPrecision = false;
            // Only the source decides millisecond precision here; the destination's subtype
            // chooses how the value is scaled back.
            if (source.DiSubType == DISubTypes.MSec)
            {
                msecPrecision = true;
            }

            long sourceValue = simulator.GetOperandValue(source);
            sourceValue = ConvertOperandToMathInt(sourceValue, source.DiSubType, msecPrecision);

            long resultValue = sourceValue;
            bool di_overflow = false;

            //
            // Constrain the moved value to the destination's data type.
            //
            if (destination.DiType == DITypes.DIAOUT)
            {
                resultValue = ConvertResultToAnalogOutput(destination.LogicalIndex, resultValue, out di_overflow);
            }
            else if (destination.DiType == DITypes.DITMRCNTR && destination.DiSubType == DISubTypes.Counter)
            {
                resultValue = ConvertResultToCounter(resultValue, out di_overflow);
            }
            else
            {
                switch (destination.DiSubType)
                {
                    case DISubTypes.Integer:
                        resultValue = ConvertResultToInteger(resultValue, out di_overflow);
                        break;
                    case DISubTypes.Date:
                        resultValue = ConvertResultToDate(resultValue, out di_overflow);
                        break;
                    case DISubTypes.HrsMinSec:
                        resultValue = ConvertResultToHrsMinSec(resultValue, msecPrecision, out di_overflow);
                        break;
                    case DISubTypes.Time:
                        resultValue = ConvertResultToTimeOfDay(resultValue, msecPrecision, out di_overflow);
                        break;
                    case DISubTypes.DayOfWeek:
                        resultValue = ConvertResultToDayOfWeek(resultValue, out di_overflow);
                        break;
                    case DISubTypes.MSec:
                        resultValue = ConvertResultToMsec(resultValue, msecPrecision, out di_overflow);
                        break;
                    case DISubTypes.Counter:
                        resultValue = ConvertResultToCounter(resultValue, out di_overflow);
                        break;
                }
            }

            ValueFields valueField = ValueFields.NumVal;
            // Timer and counter destinations receive the value in their Preset field rather than
            // NumVal.
            if (destination.DiType == DITypes.DITMRCNTR)
            {
                valueField = ValueFields.Preset;
            }
            // The cast to int keeps only the low 32 bits of the converted value.
            simulator.SetRunTimeValue(destination.DiType, destination.DiSubType, destination.LogicalIndex, valueField, (int)resultValue);
            // Written on every move, so a move without overflow clears a flag that an earlier
            // block set.
            simulator.SetRunTimeBit(DITypes.DIFLAG, _project.FirstSystemFlagIndex + DataItem.SysFlagOffset_Overflow, BitFields.BitVal, di_overflow);

            return true;
        }

        /// <summary>
        /// Applies one arithmetic operator to two operands, both unpacked to plain numbers in a
        /// shared unit, then converts the result to the result item's type exactly as EvaluateMove
        /// does. Example: HrsMinSec 0x000102 plus MSec 500 gives 62000 + 500 = 62500, and an
        /// HrsMinSec result turns that back into 62 seconds, 0x000102.
        /// </summary>
        public bool EvaluateMath(MathBlock block, NanoSimulator simulator)
        {
            ExpressionOperand operand1 = block.Expression.FirstOperand;
            ExpressionOperand operand2 = block.Expression.SecondOperand;
            ExpressionOperand result = block.Expression.ResultDataItem;

            //
            // Math operations only allow mixing certain data types...
            // Assume that if there are any MSEC values that
            // everything needs to be converted to that format and
            // accept the input with subsecond accuracy
            // (If this strategy wasn't used the data-type would effectively be
            // lost once added...)
            // 
            bool msecPrecision = false;
            if (operand1.DiSubType == DISubTypes.MSec ||
                operand2.DiSubType == DISubTypes.MSec)
            {
                msecPrecision = true;
            }

            long operand1Value = simulator.GetOperandValue(operand1);
            operand1Value = ConvertOperandToMathInt(operand1Value, block.Expression.FirstOperand.DiSubType, msecPrecision);

            long operand2Value = simulator.GetOperandValue(operand2);
            operand2Value = ConvertOperandToMathInt(operand2Value, block.Expression.SecondOperand.DiSubType, msecPrecision);

            long resultValue = 0;
            bool di_div_by_zero = false;
            bool di_overflow = false;

            switch (block.Expression.Operator.Type)
            {
                case MathOperator.OpTypes.Plus:
                    resultValue = operand1Value + operand2Value;
                    break;

                case MathOperator.OpTypes.Minus:
                    resultValue = operand1Value - operand2Value;
                    break;

                case MathOperator.OpTypes.Multiply:
                    resultValue = operand1Value * operand2Value;
                    break;

                case MathOperator.OpTypes.Divide:
                    // A zero divisor leaves resultValue at 0 and sets only the divide-by-zero
                    // flag; overflow stays false because the conversion step below is skipped.
                    if (operand2Value == 0)
                    {
                        di_div_by_zero = true;
                        // di_overflow will be true too, but we only want the di_div_by_err bit set...
                    }
                    else
                    {
                        // Integer division truncates toward zero, so -7 / 2 gives -3.
                        resultValue = operand1Value / operand2Value;
                    }
                    break;

                case MathOperator.OpTypes.Modulus:
                    if (operand2Value == 0)
                    {
                        di_div_by_zero = true;
                        // di_overflow will be true too, but we only want the di_div_by_err bit set...
                    }
                    else
                    {
                        // The remainder takes the sign of operand1Value, so -7 % 2 gives -1.
                        resultValue = operand1Value % operand2Value;
                    }
                    break;
            }

            if (di_div_by_zero)
            {
                resultValue = 0;
            }
            else
            {
                // 
                // Now convert the resultValue to its final form...
                // 
                // This is not very elegant because we should be
                // able to call the RT values and let
                // them constrain...
                // note that not all [return] categories require low-level
                // conversion because the value is constrained by data-types
                // (ie. integers/etc).
                //
                // Configuration must be used to constrain AOUT
                // because the value range is a little more configurable...
                //
                if (block.Expression.ResultDataItem.DiType == DITypes.DIAOUT)
                {
                    resultValue = ConvertResultToAnalogOutput(result.LogicalIndex, resultValue, out di_overflow);
                }
                else if (block.Expression.ResultDataItem.DiType == DITypes.DITMRCNTR && block.Expression.ResultDataItem.DiSubType == DISubTypes.Counter)
                {
                    resultValue = ConvertResultToCounter(resultValue, out di_overflow);
                }
                else
                {
                    // Subtypes with no case store the raw result without clamping and leave
                    // overflow false.
                    switch (block.Expression.ResultDataItem.DiSubType)
                    {
                        case DISubTypes.Integer:
                            resultValue = ConvertResultToInteger(resultValue, out di_overflow);
                            break;
                        case DISubTypes.Date:
                            resultValue = ConvertResultToDate(resultValue, out di_overflow);
                            break;
                        case DISubTypes.HrsMinSec:
                            resultValue = ConvertResultToHrsMinSec(resultValue, msecPrecision, out di_overflow);
                            break;
                        case DISubTypes.Time:
                            resultValue = ConvertResultToTimeOfDay(resultValue, msecPrecision, out di_overflow);
                            break;
                        case DISubTypes.DayOfWeek:
                            resultValue = ConvertResultToDayOfWeek(resultValue, out di_overflow);
                            break;
                        case DISubTypes.MSec:
                            resultValue = ConvertResultToMsec(resultValue, msecPrecision, out di_overflow);
                            break;
                        case DISubTypes.Counter:
                            resultValue = ConvertResultToCounter(resultValue, out di_overflow);
                            break;
                    }
                }
            }

            ValueFields valueField = ValueFields.NumVal;
            if (result.DiType == DITypes.DITMRCNTR)
            {
                valueField = ValueFields.Preset;
            }
            // Both flags are written on every math block, so they reflect only the most recent
            // one.
            simulator.SetRunTimeValue(result.DiType, result.DiSubType, result.LogicalIndex, valueField, (int)resultValue);
            simulator.SetRunTimeBit(DITypes.DIFLAG, _project.FirstSystemFlagIndex + DataItem.SysFlagOffset_Overflow, BitFields.BitVal, di_overflow);
            simulator.SetRunTimeBit(DITypes.DIFLAG, _project.FirstSystemFlagIndex + DataItem.SysFlagOffset_DivideByZero, BitFields.BitVal, di_div_by_zero);

            return true;
        }

        /// <summary>
        /// Traces the block when block tracing is on, applies its control items, and always returns
        /// true.
        /// </summary>
        public bool EvaluateControl(ControlBlock block, NanoSimulator simulator)
        {
            if (NanoSimulator.TraceTest(TraceFlags.Blocks))
            {
                string s = string.Format(
                    "Scan={0,3} Control Block @{1} ({2})",
                    simulator.ScanCount,
                    block.Address.ToString(),
                    block.ExpressionStr);

                Tracer.SimulatorTrace.TraceEvent(
                    System.Diagnostics.TraceEventType.Information,
                    (int)DebuggerTraceID.Block,
                    s);
            }

            EvaluateControlExpression(block.Expression, simulator);

            // return result
            return true;
        }

        /// <summary>
        /// Applies each control item in list order, so a later item on the same operand overrides
        /// an earlier one. Each item acts on the simulator's data item list for its operand's type,
        /// at the operand's logical index. The method always returns true.
        /// </summary>
        public bool EvaluateControlExpression(ControlExpression expression, NanoSimulator simulator)
        {
            // for each operand
            foreach (ControlItem controlItem in expression.ControlItems)
            {
                // process an operand
                DITypes diType = controlItem.Operand.DiType;
                int logicalIndex = controlItem.Operand.LogicalIndex;

                switch (controlItem.Action)
                {
                    // None, and any action with no case, leaves the item untouched.
                    case ControlItem.ActionTypes.None:
                        break;
                    case ControlItem.ActionTypes.TurnOn:
                    case ControlItem.ActionTypes.LDE_Set:
                        simulator.DIList[diType].SetBit(logicalIndex, BitFields.BitVal);
                        break;
                    case ControlItem.ActionTypes.TurnOff:
                    case ControlItem.ActionTypes.LDE_Reset:
                        simulator.DIList[diType].ClearBit(logicalIndex, BitFields.BitVal);
                        // Turning off an output also clears its PulseOn and FlashOn bits, so the
                        // action ends pulse and flash modes as well as clearing the value bit.
                        if (controlItem.Operand.DiType == DITypes.DIOUTPUT)
                        {
                            simulator.DIList[diType].ClearBit(logicalIndex, BitFields.PulseOn);
                            simulator.DIList[diType].ClearBit(logicalIndex, BitFields.FlashOn);
                        }
                        break;
                    case ControlItem.ActionTypes.Pulse:
                        // Pulse and Flash turn the bit on, set the mode bit, and zero the
                        // accumulator each time the action runs.
                        simulator.DIList[diType].SetBit(logicalIndex, BitFields.BitVal);
                        simulator.DIList[diType].SetBit(logicalIndex, BitFields.PulseOn);
                        simulator.DIList[diType].SetValue(logicalIndex, ValueFields.Accumulator, 0);
                        break;
                    case ControlItem.ActionTypes.Flash:
                        simulator.DIList[diType].SetBit(logicalIndex, BitFields.BitVal);
                        simulator.DIList[diType].SetBit(logicalIndex, BitFields.FlashOn);
                        simulator.DIList[diType].SetValue(logicalIndex, ValueFields.Accumulator, 0);
                        break;
                    case ControlItem.ActionTypes.Enable:
                    case ControlItem.ActionTypes.Start:
                        simulator.DIList[diType].SetBit(logicalIndex, BitFields.Enabled);
                        break;
                    case ControlItem.ActionTypes.Disable:
                    case ControlItem.ActionTypes.Stop:
                        simulator.DIList[diType].ClearBit(logicalIndex, BitFields.Enabled);
                        break;
                    case ControlItem.ActionTypes.Reset:
                        // Reset disables the item, clears Done and zeroes the accumulator; Restart
                        // and Reenable do the same but leave the item enabled.
                        simulator.DIList[diType].ClearBit(logicalIndex, BitFields.Enabled);
                        simulator.DIList[diType].ClearBit(logicalIndex, BitFields.Done);
                        simulator.DIList[diType].SetValue(logicalIndex, ValueFields.Accumulator, 0);
                        break;
                    case ControlItem.ActionTypes.Restart:
                    case ControlItem.ActionTypes.Reenable:
                        simulator.DIList[diType].SetBit(logicalIndex, BitFields.Enabled);
                        simulator.DIList[diType].ClearBit(logicalIndex, BitFields.Done);
                        simulator.DIList[diType].SetValue(logicalIndex, ValueFields.Accumulator, 0);
                        break;
                    case ControlItem.ActionTypes.Increment:
                        simulator.DIList[diType].IncrementValue(logicalIndex);
                        break;
                    case ControlItem.ActionTypes.Decrement:
                        simulator.DIList[diType].DecrementValue(logicalIndex);
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Tests one or two item bits. DecisionItems must hold at least two entries; the second one
        /// counts only when its operand type is not DINULL.
        /// </summary>
        public bool EvaluateDecision(DecisionBlock block, NanoSimulator simulator)
        {
            DecisionItem diManual = block.Expression.DecisionItems[0];
            DecisionItem diForced = block.Expression.DecisionItems[1];

            if (diForced.Operand.DiType == DITypes.DINULL)
            {
                return simulator.DIList[diManual.Operand.DiType].TestBit(diManual.Operand.LogicalIndex, diManual.Condition);
            }
            else
            {
                // The first item's operator joins the two tests: And needs both, and any other
                // operator is treated as Or. && and || short-circuit, so the second bit is not
                // read when the first one settles the result.
                if (diManual.Operator == DecisionItem.OpTypes.And)
                {
                    return (simulator.DIList[diManual.Operand.DiType].TestBit(diManual.Operand.LogicalIndex, diManual.Condition)
                        && simulator.DIList[diForced.Operand.DiType].TestBit(diForced.Operand.LogicalIndex, diForced.Condition));
                }
                else
                {
                    return (simulator.DIList[diManual.Operand.DiType].TestBit(diManual.Operand.LogicalIndex, diManual.Condition)
                        || simulator.DIList[diForced.Operand.DiType].TestBit(diForced.Operand.LogicalIndex, diForced.Condition));
                }
            }
        }

        /// <summary>
        /// Same test as EvaluateDecision, except that an empty expression always enables.
        /// </summary>
        public bool EvaluateEnable(EnableBlock block, NanoSimulator simulator)
        {
            if (block.Expression.IsEmpty())
            {
                return true;
            }

            DecisionItem diManual = block.Expression.DecisionItems[0];
            DecisionItem diForced = block.Expression.DecisionItems[1];
            if (diForced.Operand.DiType == DITypes.DINULL)
            {
                return simulator.DIList[diManual.Operand.DiType].TestBit(diManual.Operand.LogicalIndex, diManual.Condition);
            }
            else
            {
                if (diManual.Operator == DecisionItem.OpTypes.And)
                {
                    return (simulator.DIList[diManual.Operand.DiType].TestBit(diManual.Operand.LogicalIndex, diManual.Condition)
                        && simulator.DIList[diForced.Operand.DiType].TestBit(diForced.Operand.LogicalIndex, diForced.Condition));
                }
                else
                {
                    return (simulator.DIList[diManual.Operand.DiType].TestBit(diManual.Operand.LogicalIndex, diManual.Condition)
                        || simulator.DIList[diForced.Operand.DiType].TestBit(diForced.Operand.LogicalIndex, diForced.Condition));
                }
            }
        }

        public bool EvaluateMessage(MessageBlock block, NanoSimulator simulator)
        {
            // The operand's logical index selects the message from the project's list and is also
            // the index passed on for data entry.
            Message tempMessage = block.FlowChart.Project.Messages[block.Expression.Operand.LogicalIndex];
            IOExchangeData ioe = simulator.IOExchange;
            //
            // First clear any of the lines we need to
            //
            for (int i = 0; i < 4; i++)
            {
                // Each of the four display lines, 0 to 3, is cleared only if the message flags it;
                // this happens before the lock is taken.
                if (tempMessage.GetLineClearFlag(i))
                {
                    simulator.IOExchange.OperatorDisplay.ClearLine(i);
                }
            }

            // create the return message from this message text.
            //
            // lock here and hold lock until it is all entered
            //
            lock (ioe)
            {
                // Fields are written in list order, each at its StartCell with the message's scale
                // factor.
                foreach (MessageField messageField in tempMessage.MessageFields)
                {
                    switch (messageField.Type)
                    {
                        case MessageField.Types.StaticText:
                            StringBuilder messageText = new StringBuilder(messageField.Text);
                            // The escape "&amp;" is decoded first. This means a literal
                            // "&amp;UpD;" becomes "&UpD;", which the next Replace then turns into
                            // an arrow.
                            messageText.Replace("&amp;", "&");
                            messageText.Replace("&UpD;", "▲");
                            messageText.Replace("&DnD;", "▼");
                            messageText.Replace("&LfD;", "◄");
                            messageText.Replace("&RtD;", "►");
                            messageText.Replace("&ok;", "☺");
                            ioe.OperatorDisplay.AddFieldText(messageText.ToString(), messageField.StartCell, tempMessage.ScaleFactor);
                            break;

                        case MessageField.Types.DataDisplay:
                            // Shorter values get leading spaces up to the field's Length, so "42"
                            // in a 5-cell field becomes "   42"; longer values are not cut.
                            StringBuilder dataText = new StringBuilder(simulator.GetFormattedRunTimeValue(messageField.DataDisplayLID));

                            // right justify the text by adding any embeded spaces needd
                            while (dataText.Length < messageField.Length)
                            {
                                dataText.Insert(0, ' ');
                            }

                            ioe.OperatorDisplay.AddFieldText(dataText.ToString(), messageField.StartCell, tempMessage.ScaleFactor);
                            break;

                        case MessageField.Types.DataEntry:
                            // Data entry fields add no text; they ask the display for input tied
                            // to this message's index.
                            ioe.OperatorDisplay.RequestDataEntry(
                                block.Expression.Operand.LogicalIndex,
                                messageField.DataEntryType,
                                messageField.StartCell,
                                tempMessage.ScaleFactor);
                            break;

                        default:
                            // An unknown field type fails an assertion in debug builds and is
                            // otherwise skipped.
                            System.Diagnostics.Debug.Assert(false);
                            break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Traces like a control block, then applies the rung-end block's control items and returns
        /// that result, which is always true.
        /// </summary>
        public bool EvaluateRungEnd(RungEndBlock block, NanoSimulator simulator)
        {
            if (NanoSimulator.TraceTest(TraceFlags.Blocks))
            {
                string s = string.Format(
                    "Scan={0,3} Control Block @{1} ({2})",
                    simulator.ScanCount,
                    block.Address.ToString(),
                    block.ExpressionStr);

                Tracer.SimulatorTrace.TraceEvent(
                    System.Diagnostics.TraceEventType.Information,
                    (int)DebuggerTraceID.Block,
                    s);
            }

            return EvaluateControlExpression(block.Expression, simulator);
        }

        public bool EvaluateWait(WaitBlock block, NanoSimulator simulator)
        {
            // Wait blocks are not simulated.
            return false;
        }
    }
}
