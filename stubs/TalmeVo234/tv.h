// Stand-in for the native TalmeVo234 engine that the SWIG C# wrapper (005_API, namespace TalmeVo) calls:
// the types shared by image.cpp, containers.cpp and engine.cpp.
#pragma once
#include <cstdint>
#include <cstring>
#include <cmath>
#include <string>
#include <vector>
#include <map>
#include <memory>
#include <mutex>
#include <deque>
#include <atomic>
#include <thread>

typedef uint64_t u64;
typedef int64_t i64;
typedef unsigned char u8;
typedef unsigned int B; // C# bool (4 bytes)
#define EX extern "C" __attribute__((visibility("default")))
#define GS(C, S, T, n, f) \
  EX T CSharp_##C##_##n##_get(S* o) { return o ? (T)o->f : T(); } \
  EX void CSharp_##C##_##n##_set(S* o, T v) { if (o) o->f = v; }

enum { OK = 0, E_IN = 1, E_SYS = 2, E_LOGIC = 3, E_PROT = 4, E_INIT = 5, E_NOTIMPL = 7 };
enum { X_APP, X_ARG, X_NULL, X_RANGE, X_INDEX, X_IO }; // exception kinds of the C# callback

// Sets a pending C# exception (only for calls whose wrapper checks SWIGPendingException) and returns st.
int raise(int kind, const std::string& msg, int st = E_IN);
void setError(const std::string& msg); // read back by UnitFunction.GetErrorMessage
std::string U8(const char16_t* s);
std::u16string U16(const std::string& s);
std::vector<std::string> splitLines(const std::string& s);

struct Rect { u64 x = 0, y = 0, width = 0, height = 0, cls = 0; };
struct Size { u64 width = 0, height = 0; };
struct DetRect { u64 x = 0, y = 0, width = 0, height = 0, classNumber = 0; float prob = 0, uncertainty = 0; };
struct Dev { u64 id = 0; int kind = 2; };
struct WBuf { std::u16string s; };
struct Msg { std::u16string data, path; int type = 0; float minLoss = 0, recentLoss = 0; int minIt = 0, recentIt = 0; };
template <class T> struct Arr { std::vector<T> v; };
typedef Arr<float> FArr;
typedef Arr<int32_t> IArr;
typedef Arr<i64> LArr;
typedef Arr<u8> BArr;
typedef Arr<Rect> RArr;
typedef Arr<Size> SArr;
typedef Arr<Dev> DArr;
struct DetArr { std::vector<std::vector<DetRect>> v; };

// One image plane set: w x h pixels, c interleaved channels (BGR order for colour), d bytes per sample (1 or 2).
struct Img {
  int w = 0, h = 0, c = 0, d = 1;
  std::vector<u8> px;
  Img() {}
  Img(int w_, int h_, int c_, int d_ = 1) : w(w_), h(h_), c(c_), d(d_), px((size_t)w_ * h_ * c_ * d_) {}
  size_t step() const { return (size_t)w * c * d; }
  float at(int x, int y, int ch) const { // sample scaled to [0,1]
    size_t i = ((size_t)y * w + x) * c + ch;
    return d == 2 ? (px[2 * i] | px[2 * i + 1] << 8) / 65535.f : px[i] / 255.f;
  }
  void set(int x, int y, int ch, float v) {
    size_t i = ((size_t)y * w + x) * c + ch;
    v = v < 0 ? 0 : v > 1 ? 1 : v;
    if (d == 2) { unsigned s = (unsigned)lrintf(v * 65535); px[2 * i] = s & 255; px[2 * i + 1] = s >> 8; }
    else px[i] = (u8)lrintf(v * 255);
  }
  bool empty() const { return w <= 0 || h <= 0; }
};
struct ImageData { std::vector<Img> im; Rect roi; bool copy = true; int st = OK; };
// AugmentationConfig: b = lrFlip udFlip rotation90 contrast brightness zoomIn sharpen blur colorwise gradation distortion
// rotation noise occlusion reserve1..3; i = brightnessMin/Max; f = sharpenKernel, gaussianBlurSigma, constrast Min/Max, noiseIntensity
struct Aug { B b[17] = {}; int i[2] = {-20, 20}; double f[7] = {0, 1, 0, 1.5, .8, 1.2, .05}; };
struct ImgArr { std::vector<ImageData> v; };

// image.cpp
bool loadImage(const std::string& path, Img& out);
bool saveImage(const std::string& path, const Img& img);
bool saveFloatTiff(const std::string& path, const std::vector<float>& v, int w, int h);
Img resize(const Img& s, int w, int h);
Img crop(const Img& s, const Rect& r);
Img toChannels(const Img& s, int c);
Img toDepth(const Img& s, int d);
bool hasRoi(const Rect& r);
struct Shape { int cls = 0; std::string kind; double thick = 1; std::vector<std::pair<double, double>> pts; };
std::vector<Shape> parseShapes(const std::string& json);
void drawShapes(std::vector<u8>& m, int w, int h, const std::vector<Shape>& s, int ox, int oy, bool byClass);
struct Blob { int x0, y0, x1, y1, n; std::vector<int> px; };
std::vector<Blob> blobs(const std::vector<u8>& on, int w, int h);
std::vector<std::pair<int, int>> trace(int w, const Blob& b);
std::string shapeJson(int cls, const std::vector<std::pair<int, int>>& pts, const Blob& b, float score, float unc);
