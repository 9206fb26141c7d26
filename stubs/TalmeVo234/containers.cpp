// Stand-in for the native TalmeVo234 engine: containers the C# wrapper sets and reads back (arrays, Rect, Size,
// DetectionRect, DeviceDescriptor, WCharBuff, Message, ImageData, ImageArray, AugmentationConfig, version) and helpers.
#include "tv.h"
#include <cstdlib>
#include <cstdio>

static void (*g_cb)(int, const char*) = nullptr;
static thread_local std::string g_err;
EX void CSharp_SWIGRegisterExceptionCallback_TalmeVo234(void (*cb)(int, const char*)) { g_cb = cb; }
void setError(const std::string& m) { g_err = m; }
int raise(int kind, const std::string& m, int st) {
  g_err = m;
  if (g_cb) g_cb(kind, m.c_str());
  return st;
}
EX const char* CSharp_UnitFunction_GetErrorMessage() { return g_err.c_str(); }

std::string U8(const char16_t* s) {
  std::string o;
  for (; s && *s; s++) {
    uint32_t c = *s;
    if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
    if (c < 0x80) o += (char)c;
    else if (c < 0x800) o += (char)(0xC0 | c >> 6), o += (char)(0x80 | (c & 63));
    else if (c < 0x10000) o += (char)(0xE0 | c >> 12), o += (char)(0x80 | (c >> 6 & 63)), o += (char)(0x80 | (c & 63));
    else o += (char)(0xF0 | c >> 18), o += (char)(0x80 | (c >> 12 & 63)), o += (char)(0x80 | (c >> 6 & 63)), o += (char)(0x80 | (c & 63));
  }
  return o;
}
std::u16string U16(const std::string& s) {
  std::u16string o;
  for (size_t i = 0; i < s.size();) {
    uint32_t c = (u8)s[i++];
    int n = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
    c &= n ? 0x3F >> n : 0x7F;
    while (n-- && i < s.size()) c = c << 6 | ((u8)s[i++] & 63);
    if (c >= 0x10000) o += (char16_t)(0xD800 + ((c - 0x10000) >> 10)), c = 0xDC00 + (c & 0x3FF);
    o += (char16_t)c;
  }
  return o;
}
std::vector<std::string> splitLines(const std::string& s) {
  std::vector<std::string> r;
  size_t a = 0;
  for (size_t b; (b = s.find('\n', a)) != std::string::npos; a = b + 1) if (b > a) r.push_back(s.substr(a, b - a));
  if (a < s.size()) r.push_back(s.substr(a));
  for (auto& x : r) if (!x.empty() && x.back() == '\r') x.pop_back();
  return r;
}

// ---- plain structs: one get/set pair per field (GS in tv.h)
#define NEWDEL(C, S) EX void* CSharp_new_##C() { return new S(); } EX void CSharp_delete_##C(S* o) { delete o; }
GS(Rect, Rect, u64, x, x) GS(Rect, Rect, u64, y, y) GS(Rect, Rect, u64, width, width) GS(Rect, Rect, u64, height, height)
EX void* CSharp_new_Rect__SWIG_0() { return new Rect(); }
EX void* CSharp_new_Rect__SWIG_1(u64 x, u64 y, u64 w, u64 h) { return new Rect{x, y, w, h, 0}; }
EX void* CSharp_new_Rect__SWIG_2(u64 x, u64 y, u64 w, u64 h, u64 c) { return new Rect{x, y, w, h, c}; }
EX void CSharp_delete_Rect(Rect* o) { delete o; }
GS(Size, Size, u64, width, width) GS(Size, Size, u64, height, height) NEWDEL(Size, Size)
GS(DetectionRect, DetRect, u64, x, x) GS(DetectionRect, DetRect, u64, y, y) GS(DetectionRect, DetRect, u64, width, width)
GS(DetectionRect, DetRect, u64, height, height) GS(DetectionRect, DetRect, u64, classNumber, classNumber)
GS(DetectionRect, DetRect, float, prob, prob) GS(DetectionRect, DetRect, float, uncertainty, uncertainty) NEWDEL(DetectionRect, DetRect)
struct Ver { int major = 0, minor = 0, patch = 0, build = 0; };
GS(TalmeVo_Version, Ver, int, majorVersion, major) GS(TalmeVo_Version, Ver, int, minorVersion, minor)
GS(TalmeVo_Version, Ver, int, patchVersion, patch) GS(TalmeVo_Version, Ver, int, buildNumber, build) NEWDEL(TalmeVo_Version, Ver)
EX void* CSharp_UnitFunction_TalmeVo_GetVersion() { return new Ver{2, 3, 4, 11}; }

#define AG(n, T, a, k) GS(AugmentationConfig, Aug, T, m_##n, a[k])
AG(lrFlip, B, b, 0) AG(udFlip, B, b, 1) AG(rotation90, B, b, 2) AG(contrast, B, b, 3) AG(brightness, B, b, 4) AG(zoomIn, B, b, 5)
AG(sharpen, B, b, 6) AG(blur, B, b, 7) AG(colorwise, B, b, 8) AG(gradation, B, b, 9) AG(distortion, B, b, 10) AG(rotation, B, b, 11)
AG(noise, B, b, 12) AG(occlusion, B, b, 13) AG(reserve1, B, b, 14) AG(reserve2, B, b, 15) AG(reserve3, B, b, 16)
AG(brightnessMin, int, i, 0) AG(brightnessMax, int, i, 1) AG(sharpenKernelMin, double, f, 0) AG(sharpenKernelMax, double, f, 1)
AG(gaussianBlurSigmaMin, double, f, 2) AG(gaussianBlurSigmaMax, double, f, 3) AG(constrastMin, double, f, 4)
AG(constrastMax, double, f, 5) AG(noiseIntensity, double, f, 6)
EX void CSharp_delete_AugmentationConfig(Aug* a) { delete a; }
EX void* CSharp_new_AugmentationConfig__SWIG_0() { return new Aug(); }
// 13 flags, then brightnessMin/Max, sharpenKernel/gaussianBlur/contrast Min/Max, noiseIntensity, occlusion; missing ones keep defaults
static Aug* aug(std::initializer_list<B> fl, std::initializer_list<double> v, int occl = 0) {
  Aug* a = new Aug();
  int k = 0;
  for (B x : fl) a->b[k++] = x;
  k = 0;
  for (double x : v) k < 2 ? (void)(a->i[k] = (int)x) : (void)(a->f[k - 2] = x), k++;
  a->b[13] = occl;
  return a;
}
#define AB B a, B b, B c, B d, B e, B f, B g, B h, B i, B j, B k, B l, B m
#define AV {a, b, c, d, e, f, g, h, i, j, k, l, m}
EX void* CSharp_new_AugmentationConfig__SWIG_1(AB, int n, int o, double p, double q, double r, double s, double t, double u, double v, B w) { return aug(AV, {(double)n, (double)o, p, q, r, s, t, u, v}, w); }
EX void* CSharp_new_AugmentationConfig__SWIG_2(AB, int n, int o, double p, double q, double r, double s, double t, double u, double v) { return aug(AV, {(double)n, (double)o, p, q, r, s, t, u, v}); }
EX void* CSharp_new_AugmentationConfig__SWIG_3(AB, int n, int o, double p, double q, double r, double s, double t, double u) { return aug(AV, {(double)n, (double)o, p, q, r, s, t, u}); }
EX void* CSharp_new_AugmentationConfig__SWIG_4(AB, int n, int o, double p, double q, double r, double s, double t) { return aug(AV, {(double)n, (double)o, p, q, r, s, t}); }
EX void* CSharp_new_AugmentationConfig__SWIG_5(AB, int n, int o, double p, double q, double r, double s) { return aug(AV, {(double)n, (double)o, p, q, r, s}); }
EX void* CSharp_new_AugmentationConfig__SWIG_6(AB, int n, int o, double p, double q, double r) { return aug(AV, {(double)n, (double)o, p, q, r}); }
EX void* CSharp_new_AugmentationConfig__SWIG_7(AB, int n, int o, double p, double q) { return aug(AV, {(double)n, (double)o, p, q}); }
EX void* CSharp_new_AugmentationConfig__SWIG_8(AB, int n, int o, double p) { return aug(AV, {(double)n, (double)o, p}); }
EX void* CSharp_new_AugmentationConfig__SWIG_9(AB, int n, int o) { return aug(AV, {(double)n, (double)o}); }
EX void* CSharp_new_AugmentationConfig__SWIG_10(AB, int n) { return aug(AV, {(double)n}); }
EX void* CSharp_new_AugmentationConfig__SWIG_11(AB) { return aug(AV, {}); }

// ---- arrays of numbers: out-of-range reads give 0, out-of-range writes give ERR_INPUT
#define NUMARR(N, A, T) \
  EX void* CSharp_new_##N##__SWIG_0() { return new A(); } \
  EX void* CSharp_new_##N##__SWIG_1(u64 n) { A* a = new A(); a->v.resize(n); return a; } \
  EX void CSharp_delete_##N(A* a) { delete a; } \
  EX T CSharp_##N##_GetAt(A* a, u64 i) { return a && i < a->v.size() ? (T)a->v[i] : T(); } \
  EX T CSharp_##N##_GetValue(A* a, u64 i) { return CSharp_##N##_GetAt(a, i); } \
  EX u64 CSharp_##N##_GetLength(A* a) { return a ? a->v.size() : 0; } \
  EX u64 CSharp_##N##_GetByteSize(A* a) { return a ? a->v.size() * sizeof(a->v[0]) : 0; } \
  EX int CSharp_##N##_SetAt(A* a, u64 i, T x) { if (!a || i >= a->v.size()) return E_IN; a->v[i] = x; return OK; } \
  EX void CSharp_##N##__resize(A* a, u64 n) { if (a) a->v.resize(n); }
NUMARR(Int32Array, IArr, int32_t) NUMARR(Int64Array, LArr, i64) NUMARR(BoolArray, BArr, B) NUMARR(FloatArray, FArr, float)

// ---- arrays of structs: GetAt hands back a copy the C# side owns (null when out of range)
#define OBJARR(N, A, T) \
  EX void CSharp_delete_##N(A* a) { delete a; } \
  EX void* CSharp_##N##_GetAt(A* a, u64 i) { return a && i < a->v.size() ? new T(a->v[i]) : nullptr; } \
  EX u64 CSharp_##N##_GetLength(A* a) { return a ? a->v.size() : 0; } \
  EX int CSharp_##N##_SetAt(A* a, u64 i, T* x) { \
    if (!x) return raise(X_NULL, #T " is null"); \
    if (!a || i >= a->v.size()) return E_IN; \
    a->v[i] = *x; return OK; }
OBJARR(RectArray, RArr, Rect) OBJARR(SizeArray, SArr, Size) OBJARR(DeviceDescriptorArray, DArr, Dev)
EX void* CSharp_new_RectArray__SWIG_0() { return new RArr(); }
EX void* CSharp_new_RectArray__SWIG_1(u64 n) { RArr* a = new RArr(); a->v.resize(n); return a; }
EX void* CSharp_new_SizeArray(u64 n) { SArr* a = new SArr(); a->v.resize(n); return a; }
EX void* CSharp_new_DeviceDescriptorArray__SWIG_0() { return new DArr(); }
EX void* CSharp_new_DeviceDescriptorArray__SWIG_1(u64 n) { DArr* a = new DArr(); a->v.resize(n, Dev{0, 0}); return a; }
EX void* CSharp_DeviceDescriptorArray_GetValue(DArr* a, u64 i) { return CSharp_DeviceDescriptorArray_GetAt(a, i); }

EX void* CSharp_new_DetRectArrayOfArray() { return new DetArr(); }
EX void CSharp_delete_DetRectArrayOfArray(DetArr* a) { delete a; }
EX u64 CSharp_DetRectArrayOfArray_GetLength__SWIG_0(DetArr* a) { return a ? a->v.size() : 0; }
EX u64 CSharp_DetRectArrayOfArray_GetLength__SWIG_1(DetArr* a, u64 i) { return a && i < a->v.size() ? a->v[i].size() : 0; }
EX void CSharp_DetRectArrayOfArray_SetLength__SWIG_0(DetArr* a, u64 n) { if (a) a->v.resize(n); }
EX void CSharp_DetRectArrayOfArray_SetLength__SWIG_1(DetArr* a, u64 i, u64 n) { if (a && i < a->v.size()) a->v[i].resize(n); }
EX void* CSharp_DetRectArrayOfArray_GetAt(DetArr* a, u64 i, u64 j) {
  return a && i < a->v.size() && j < a->v[i].size() ? new DetRect(a->v[i][j]) : nullptr;
}
EX int CSharp_DetRectArrayOfArray_SetAt(DetArr* a, u64 i, u64 j, DetRect* r) {
  if (!r) return raise(X_NULL, "DetectionRect is null");
  if (!a || i >= a->v.size() || j >= a->v[i].size()) return E_IN;
  a->v[i][j] = *r;
  return OK;
}

// ---- devices: one stand-in GPU (id 0)
EX void* CSharp_new_DeviceDescriptor(u64 id, int kind) { return new Dev{id, kind}; }
EX void CSharp_delete_DeviceDescriptor(Dev* d) { delete d; }
EX u64 CSharp_DeviceDescriptor_GetDeviceId(Dev* d) { return d ? d->id : 0; }
EX int CSharp_DeviceDescriptor_GetDeviceKind(Dev* d) { return d ? d->kind : 0; }
EX void* CSharp_DeviceDescriptor_GetDeviceName(Dev* d) {
  return new WBuf{U16(!d ? "" : d->kind == 2 ? "TalmeVo234 stand-in GPU " + std::to_string(d->id) : d->kind == 1 ? "CPU" : "")};
}
EX int CSharp_DeviceDescriptor_GetAvailableGPUDevices(DArr* a) {
  if (!a) return raise(X_NULL, "DeviceDescriptorArray is null");
  a->v = {Dev{0, 2}};
  return OK;
}
EX int CSharp_DeviceDescriptor_GetAllGPUDevices(DArr* a) { return CSharp_DeviceDescriptor_GetAvailableGPUDevices(a); }

// ---- strings
static std::u16string cut(const char16_t* s, i64 n) { std::u16string r = U16(U8(s)); if (n > 0 && (size_t)n < r.size()) r.resize(n); return r; }
EX void* CSharp_new_WCharBuff__SWIG_0() { return new WBuf(); }
EX void* CSharp_new_WCharBuff__SWIG_1(const char16_t* s, i64 bytes) { return new WBuf{cut(s, bytes / 2)}; }
EX void CSharp_delete_WCharBuff(WBuf* b) { delete b; }
EX void CSharp_WCharBuff_resetBuffer(WBuf* b, const char16_t* s, i64 bytes) { if (b) b->s = cut(s, bytes / 2); }
EX const char16_t* CSharp_WCharBuff_GetData(WBuf* b) { return b ? b->s.c_str() : nullptr; }
EX i64 CSharp_WCharBuff_GetByteSize(WBuf* b) { return b ? 2 * b->s.size() : 0; }
EX i64 CSharp_WCharBuff_GetWCharSize(WBuf* b) { return b ? b->s.size() : 0; }

EX void* CSharp_new_Message__SWIG_0() { return new Msg(); }
EX void* CSharp_new_Message__SWIG_1(const char16_t* s, i64 n, int type) { Msg* m = new Msg(); m->data = cut(s, n); m->type = type; return m; }
EX void* CSharp_new_Message__SWIG_2(Msg* m) { return m ? new Msg(*m) : (raise(X_NULL, "Message is null"), nullptr); }
EX void CSharp_delete_Message(Msg* m) { delete m; }
EX const char16_t* CSharp_Message_GetData(Msg* m) { return m ? m->data.c_str() : nullptr; }
EX i64 CSharp_Message_GetSize(Msg* m) { return m ? m->data.size() : 0; }
EX int CSharp_Message_GetMsgType(Msg* m) { return m ? m->type : 0; }
EX const char16_t* CSharp_Message_GetModelFilePath(Msg* m) { return m ? m->path.c_str() : nullptr; }
EX B CSharp_Message_isEmpty(Msg* m) { return !m || m->data.empty(); }
EX void CSharp_Message_GetValidationInfo(Msg* m, float* ml, int* mi, float* rl, int* ri) {
  if (m) *ml = m->minLoss, *mi = m->minIt, *rl = m->recentLoss, *ri = m->recentIt;
}

// ---- ImageData: real pixels, from buffers or image files (several files, one per line, make a multi-image)
static bool fromBuffer(Img& m, const u8* p, u64 step, u64 w, u64 h, u64 c, int d) {
  if (!p || !w || !h || !c || c > 4 || (d != 1 && d != 2)) return false;
  m = Img((int)w, (int)h, (int)c, d);
  if (!step) step = m.step();
  if (step < m.step()) return false;
  for (u64 y = 0; y < h; y++) memcpy(&m.px[m.step() * y], p + step * y, m.step());
  return true;
}
static ImageData* fromBuf(const u8* p, u64 step, u64 w, u64 h, u64 c, Rect* roi, int d) {
  ImageData* o = new ImageData();
  Img m;
  if (fromBuffer(m, p, step, w, h, c, d)) o->im.push_back(m); else o->st = E_IN;
  if (roi) o->roi = *roi;
  return o;
}
EX void* CSharp_new_ImageData__SWIG_0() { return new ImageData(); }
EX void* CSharp_new_ImageData__SWIG_1(const u8* p, u64 s, u64 w, u64 h, u64 c, Rect* r, int d) {
  return r ? fromBuf(p, s, w, h, c, r, d) : (raise(X_NULL, "Rect is null"), nullptr);
}
EX void* CSharp_new_ImageData__SWIG_2(const u8* p, u64 s, u64 w, u64 h, u64 c, Rect* r) { return CSharp_new_ImageData__SWIG_1(p, s, w, h, c, r, 1); }
EX void* CSharp_new_ImageData__SWIG_3(const u8* p, u64 s, u64 w, u64 h, u64 c) { return fromBuf(p, s, w, h, c, nullptr, 1); }
static ImageData* fromFiles(const char16_t* paths, Rect* roi, u64 c, int d) {
  ImageData* o = new ImageData();
  if (roi) o->roi = *roi;
  for (auto& p : splitLines(U8(paths))) {
    Img m;
    if (!loadImage(p, m)) { o->im.clear(); o->st = E_IN; setError("cannot read image " + p); break; }
    if (c && (int)c != m.c) m = toChannels(m, (int)c);
    if (d != m.d) m = toDepth(m, d);
    o->im.push_back(m);
  }
  if (o->im.empty()) o->st = E_IN;
  return o;
}
EX void* CSharp_new_ImageData__SWIG_4(const char16_t* p, Rect* r, u64 c, int d) { return r ? fromFiles(p, r, c, d) : (raise(X_NULL, "Rect is null"), nullptr); }
EX void* CSharp_new_ImageData__SWIG_5(const char16_t* p, Rect* r, u64 c) { return CSharp_new_ImageData__SWIG_4(p, r, c, 1); }
EX void* CSharp_new_ImageData__SWIG_6(const char16_t* p, Rect* r) { return CSharp_new_ImageData__SWIG_4(p, r, 0, 1); }
EX void* CSharp_new_ImageData__SWIG_7(const char16_t* p) { return fromFiles(p, nullptr, 0, 1); }
EX void* CSharp_new_ImageData__SWIG_8(u64 step, u64 w, u64 h, u64 c, int d) {
  ImageData* o = new ImageData();
  if (w && h && c && c <= 4 && (d == 1 || d == 2) && (!step || step >= w * c * d)) o->im.push_back(Img((int)w, (int)h, (int)c, d)); else o->st = E_IN;
  return o;
}
EX void* CSharp_new_ImageData__SWIG_9(u64 step, u64 w, u64 h, u64 c) { return CSharp_new_ImageData__SWIG_8(step, w, h, c, 1); }
EX void* CSharp_new_ImageData__SWIG_10(ImageData* s) { return s ? new ImageData(*s) : (raise(X_NULL, "ImageData is null"), nullptr); }
EX void CSharp_delete_ImageData(ImageData* o) { delete o; }
EX int CSharp_ImageData_PushImage__SWIG_0(ImageData* o, const u8* p, u64 s, u64 w, u64 h, u64 c, B copy, int d) {
  Img m;
  if (!o || !fromBuffer(m, p, s, w, h, c, d)) return E_IN;
  if (!o->im.empty() && (o->im[0].w != m.w || o->im[0].h != m.h || o->im[0].d != m.d)) return E_IN;
  o->im.push_back(m); o->copy = copy; o->st = OK;
  return OK;
}
EX int CSharp_ImageData_PushImage__SWIG_1(ImageData* o, const u8* p, u64 s, u64 w, u64 h, u64 c, B copy) { return CSharp_ImageData_PushImage__SWIG_0(o, p, s, w, h, c, copy, 1); }
EX int CSharp_ImageData_CopyToBuffer__SWIG_0(ImageData* o, u8* buf, u64 n, int i) {
  if (!o || !buf || i < 0 || (size_t)i >= o->im.size() || n < o->im[i].px.size()) return E_IN;
  memcpy(buf, o->im[i].px.data(), o->im[i].px.size());
  return OK;
}
EX int CSharp_ImageData_CopyToBuffer__SWIG_1(ImageData* o, u8* buf, u64 n) { return CSharp_ImageData_CopyToBuffer__SWIG_0(o, buf, n, 0); }
EX int CSharp_ImageData_SetRoi(ImageData* o, Rect* r) {
  if (!r) return raise(X_NULL, "Rect is null");
  if (!o || (!o->im.empty() && (r->x + r->width > (u64)o->im[0].w || r->y + r->height > (u64)o->im[0].h))) return E_IN;
  o->roi = *r;
  return OK;
}
static const Img* first(ImageData* o) { return o && !o->im.empty() ? &o->im[0] : nullptr; }
EX u64 CSharp_ImageData_GetStep(ImageData* o) { return first(o) ? first(o)->step() : 0; }
EX u64 CSharp_ImageData_GetWidth(ImageData* o) { return first(o) ? first(o)->w : 0; }
EX u64 CSharp_ImageData_GetHeight(ImageData* o) { return first(o) ? first(o)->h : 0; }
EX u64 CSharp_ImageData_GetChannel(ImageData* o) { return first(o) ? first(o)->c : 0; }
EX int CSharp_ImageData_GetDepth(ImageData* o) { return first(o) ? first(o)->d : 0; }
EX void* CSharp_ImageData_GetRoi(ImageData* o) { return new Rect(o ? o->roi : Rect()); }
EX int CSharp_ImageData_GetStatus(ImageData* o) { return o ? o->st : E_IN; }
EX B CSharp_ImageData_GetCopyOption(ImageData* o) { return o && o->copy; }
EX B CSharp_ImageData_Empty(ImageData* o) { return !first(o); }
EX int CSharp_ImageData_GetImageCount(ImageData* o) { return o ? o->im.size() : 0; }
// A one-channel mask, 255 inside the shapes of the label JSON; with a ROI, the ROI part of it.
static void* maskFromJson(u64 w, u64 h, const char16_t* json, Rect* r) {
  ImageData* o = new ImageData();
  if (!w || !h || (r && hasRoi(*r) && (r->x + r->width > w || r->y + r->height > h))) { o->st = E_IN; return o; }
  Img m((int)w, (int)h, 1);
  drawShapes(m.px, m.w, m.h, parseShapes(U8(json)), 0, 0, false);
  o->im.push_back(r && hasRoi(*r) ? crop(m, *r) : m);
  return o;
}
EX void* CSharp_ImageData_CreateMaskImageFromJson__SWIG_0(u64 w, u64 h, const char16_t* j, Rect* r) { return r ? maskFromJson(w, h, j, r) : (raise(X_NULL, "Rect is null"), nullptr); }
EX void* CSharp_ImageData_CreateMaskImageFromJson__SWIG_1(u64 w, u64 h, const char16_t* j) { return maskFromJson(w, h, j, nullptr); }
EX B CSharp_ImageData_Save__SWIG_0(ImageData* o, const char* path, int i) {
  return o && path && i >= 0 && (size_t)i < o->im.size() && saveImage(path, o->im[i]);
}
EX B CSharp_ImageData_Save__SWIG_1(ImageData* o, const char* path) { return CSharp_ImageData_Save__SWIG_0(o, path, 0); }

EX void* CSharp_new_ImageArray(u64 n) { ImgArr* a = new ImgArr(); a->v.resize(n); return a; }
EX void CSharp_delete_ImageArray(ImgArr* a) { delete a; }
EX void* CSharp_ImageArray_GetAt(ImgArr* a, u64 i) { return a && i < a->v.size() ? new ImageData(a->v[i]) : nullptr; }

// ---- UnitFunction odds and ends
EX int CSharp_UnitFunction_TurnOnLogger() { return OK; }
EX int CSharp_UnitFunction_TurnOnConsoleLogger() { return OK; }
EX int CSharp_UnitFunction_TalmeVo_ExtraFacilitiesInit() { return OK; }
EX void CSharp_UnitFunction_Lock(const char16_t*, const char16_t*, const char16_t*) { setError("licence lock refused: no licence in this stand-in"); }
EX void CSharp_delete_UnitFunction(void*) {}
EX void CSharp_delete_Internal(void*) {}
EX void* CSharp_Internal_TalmeVo_Malloc(u64 n) { return malloc(n); }
EX void CSharp_Internal_TalmeVo_Free(void* p) { free(p); }
