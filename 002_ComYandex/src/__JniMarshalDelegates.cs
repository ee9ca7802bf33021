using System;

/// <summary>
/// B maps the Java byte to sbyte, since both are signed 8-bit values.
/// </summary>
internal delegate sbyte _JniMarshal_PPB_B (IntPtr jnienv, IntPtr klass, sbyte p0);
internal delegate void _JniMarshal_PPDI_V (IntPtr jnienv, IntPtr klass, double p0, int p1);
/// <summary>
/// The longest shape here: double, long, double, bool and two object references in that order, with
/// no result.
/// </summary>
internal delegate void _JniMarshal_PPDJDZLL_V (IntPtr jnienv, IntPtr klass, double p0, long p1, double p2, bool p3, IntPtr p4, IntPtr p5);
internal delegate double _JniMarshal_PPD_D (IntPtr jnienv, IntPtr klass, double p0);
internal delegate void _JniMarshal_PPD_V (IntPtr jnienv, IntPtr klass, double p0);
internal delegate float _JniMarshal_PPF_F (IntPtr jnienv, IntPtr klass, float p0);
internal delegate void _JniMarshal_PPF_V (IntPtr jnienv, IntPtr klass, float p0);
internal delegate void _JniMarshal_PPII_V (IntPtr jnienv, IntPtr klass, int p0, int p1);
internal delegate void _JniMarshal_PPIL_V (IntPtr jnienv, IntPtr klass, int p0, IntPtr p1);
internal delegate bool _JniMarshal_PPIL_Z (IntPtr jnienv, IntPtr klass, int p0, IntPtr p1);
internal delegate float _JniMarshal_PPI_F (IntPtr jnienv, IntPtr klass, int p0);
internal delegate int _JniMarshal_PPI_I (IntPtr jnienv, IntPtr klass, int p0);
internal delegate IntPtr _JniMarshal_PPI_L (IntPtr jnienv, IntPtr klass, int p0);
internal delegate void _JniMarshal_PPI_V (IntPtr jnienv, IntPtr klass, int p0);
internal delegate bool _JniMarshal_PPI_Z (IntPtr jnienv, IntPtr klass, int p0);
internal delegate void _JniMarshal_PPJL_V (IntPtr jnienv, IntPtr klass, long p0, IntPtr p1);
internal delegate long _JniMarshal_PPJ_J (IntPtr jnienv, IntPtr klass, long p0);
internal delegate IntPtr _JniMarshal_PPLFFL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, float p1, float p2, IntPtr p3);
internal delegate IntPtr _JniMarshal_PPLFI_L (IntPtr jnienv, IntPtr klass, IntPtr p0, float p1, int p2);
internal delegate IntPtr _JniMarshal_PPLF_L (IntPtr jnienv, IntPtr klass, IntPtr p0, float p1);
internal delegate void _JniMarshal_PPLF_V (IntPtr jnienv, IntPtr klass, IntPtr p0, float p1);
internal delegate void _JniMarshal_PPLII_V (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, int p2);
/// <summary>
/// The shape registered for the worldToXY and xyToWorld callbacks in the Projection invoker.
/// </summary>
internal delegate IntPtr _JniMarshal_PPLI_L (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
internal delegate void _JniMarshal_PPLI_V (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
internal delegate void _JniMarshal_PPLJ_V (IntPtr jnienv, IntPtr klass, IntPtr p0, long p1);
internal delegate IntPtr _JniMarshal_PPLLLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
internal delegate void _JniMarshal_PPLLLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
internal delegate void _JniMarshal_PPLLLZ_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, bool p3);
internal delegate IntPtr _JniMarshal_PPLLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate void _JniMarshal_PPLLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate IntPtr _JniMarshal_PPLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate void _JniMarshal_PPLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate bool _JniMarshal_PPLL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate IntPtr _JniMarshal_PPLZLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, bool p1, IntPtr p2, IntPtr p3);
internal delegate IntPtr _JniMarshal_PPLZL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, bool p1, IntPtr p2);
internal delegate IntPtr _JniMarshal_PPLZ_L (IntPtr jnienv, IntPtr klass, IntPtr p0, bool p1);
internal delegate IntPtr _JniMarshal_PPL_L (IntPtr jnienv, IntPtr klass, IntPtr p0);
/// <summary>
/// The shape used by every serialize callback here: one archive handle in, nothing out.
/// </summary>
internal delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate bool _JniMarshal_PPL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate void _JniMarshal_PPZLL_V (IntPtr jnienv, IntPtr klass, bool p0, IntPtr p1, IntPtr p2);
internal delegate void _JniMarshal_PPZ_V (IntPtr jnienv, IntPtr klass, bool p0);
/// <summary>
/// No letters before the underscore: the callback takes only the env and receiver pointers.
/// </summary>
internal delegate double _JniMarshal_PP_D (IntPtr jnienv, IntPtr klass);
/// <summary>
/// A float result with no arguments; the J form below returns a long.
/// </summary>
internal delegate float _JniMarshal_PP_F (IntPtr jnienv, IntPtr klass);
/// <summary>
/// The shape used by the getSegmentIndex callback.
/// </summary>
internal delegate int _JniMarshal_PP_I (IntPtr jnienv, IntPtr klass);
internal delegate long _JniMarshal_PP_J (IntPtr jnienv, IntPtr klass);
/// <summary>
/// The shape used by getBegin and getEnd, whose result goes back to Java as a local reference
/// handle.
/// </summary>
internal delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
internal delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);
/// <summary>
/// The shape used by the isValid callback in the Projection invoker.
/// </summary>
internal delegate bool _JniMarshal_PP_Z (IntPtr jnienv, IntPtr klass);
