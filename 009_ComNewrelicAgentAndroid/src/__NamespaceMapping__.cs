using System;

delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
delegate long _JniMarshal_PP_J (IntPtr jnienv, IntPtr klass);
delegate double _JniMarshal_PP_D (IntPtr jnienv, IntPtr klass);
delegate bool _JniMarshal_PP_Z (IntPtr jnienv, IntPtr klass);
delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);
delegate IntPtr _JniMarshal_PPL_L (IntPtr jnienv, IntPtr klass, IntPtr p0);
delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
delegate bool _JniMarshal_PPZ_Z (IntPtr jnienv, IntPtr klass, bool p0);
delegate void _JniMarshal_PPLLIDD_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, int p2, double p3, double p4);
delegate void _JniMarshal_PPLLIDDLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, int p2, double p3, double p4, IntPtr p5, IntPtr p6);
