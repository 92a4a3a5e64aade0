/*
 * Callback signatures for data item descriptors, flowchart changes, hardware configuration changes
 * and high-speed counter changes.
 */
namespace NanoProject
{
  public delegate void DataItemDescriptorCallBack(DataItemDescriptor Descriptor);
  public delegate void FlowChartChangeDelegate(FlowChart flowchart);
  public delegate void HardwareConfigurationChanged();
  public delegate void HighSpeedCounterChanged(int CounterNumber);
}
