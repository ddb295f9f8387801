// The 4.0 library (005) keeps the licence rule of this part: its Comprobante reads Utils.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("005_talnozacfdiv40")]
