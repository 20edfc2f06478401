// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Runtime.CompilerServices;

// The host's part (the example host and the tests) queues picks and reads the model's internals.
[assembly: InternalsVisibleTo("RevitHost")]
[assembly: InternalsVisibleTo("ObnoRex.RevitCommon.Tests")]
