// Stand-in for the native TalmeVo234 deep-learning engine: train configs and data, model files, trainers, evaluators,
// jobs and the job manager. No network is trained: a model is one prototype per class (the class mean of a downsized
// image, or of pixel colours for segmentation/detection) that training moves half way towards the class mean each epoch,
// with the validation loss computed from the data; evaluation predicts the nearest prototype (softmax over distances).
#include "tv.h"
#include <algorithm>
#include <chrono>
#include <condition_variable>
#include <cstdio>
#include <ctime>
#include <filesystem>
#include <fstream>
#include <sstream>
namespace fs = std::filesystem;
typedef const char16_t* W;

// ---- train configs: named numbers, class names, data ratio, anchors, augmentation
struct Cfg {
  int kind = 0, st = OK; // kind: the ModelType it trains
  std::map<std::string, double> p;
  std::vector<int32_t> ratio;
  std::vector<float> anchors;
  Aug aug;
  std::map<int, std::string> names;
  double g(const char* k, double d = 0) const { auto i = p.find(k); return i == p.end() ? d : i->second; }
};
template <class... A> static Cfg* mk(int kind, const char* names, IArr* r, FArr* an, Aug* a, A... v) {
  Cfg* c = new Cfg();
  c->kind = kind;
  std::vector<double> vals{(double)v...};
  std::istringstream ss(names);
  std::string n;
  for (double x : vals) ss >> n, c->p[n] = x;
  if (r) c->ratio = r->v;
  if (an) c->anchors = an->v;
  if (a) c->aug = *a;
  return c;
}
#define CFGAPI(N) \
  EX void CSharp_delete_##N(Cfg* c) { delete c; } \
  EX int CSharp_##N##_GetStatus(Cfg* c) { return c ? c->st : E_IN; } \
  EX void* CSharp_##N##__GetInternal(Cfg* c) { return c; } \
  EX int CSharp_##N##__resetInternal(Cfg* c, Cfg* o) { if (!c || !o) return E_IN; *c = *o; return OK; } \
  EX int CSharp_##N##_SetClassName(Cfg* c, int i, const char* n) { \
    if (!c || i < 0 || (c->g("numberOfClasses") > 0 && i >= c->g("numberOfClasses"))) return E_IN; \
    c->names[i] = n ? n : ""; return OK; }
CFGAPI(ClassificationTrainConfig) CFGAPI(SegmentationTrainConfig) CFGAPI(DetectionTrainConfig)
CFGAPI(OneClassSegmentationTrainConfig) CFGAPI(PostTrainConfig) CFGAPI(LabelNoiseDetectorConfig) CFGAPI(FeatureVisualizerConfig)
#define CN "numberOfClasses validationRatio epochs modelCapacity networkH networkW networkC inputDataType multiImgCount imageDepth numModelSelection minimumEpoch patience"
#define CA int a, int b, int c, int d, IArr* r, int h, int w, int ch
EX void* CSharp_new_ClassificationTrainConfig__SWIG_0() { return mk(1, "", 0, 0, 0); }
EX void* CSharp_new_ClassificationTrainConfig__SWIG_1(CA, Aug* g, int it, int mi, int dp, int ns, float me, i64 pt) { return mk(1, CN, r, 0, g, a, b, c, d, h, w, ch, it, mi, dp, ns, me, pt); }
EX void* CSharp_new_ClassificationTrainConfig__SWIG_2(CA, Aug* g, int it, int mi, int dp, int ns, float me) { return mk(1, CN, r, 0, g, a, b, c, d, h, w, ch, it, mi, dp, ns, me); }
EX void* CSharp_new_ClassificationTrainConfig__SWIG_3(CA, Aug* g, int it, int mi, int dp, int ns) { return mk(1, CN, r, 0, g, a, b, c, d, h, w, ch, it, mi, dp, ns); }
EX void* CSharp_new_ClassificationTrainConfig__SWIG_4(CA, Aug* g, int it, int mi, int dp) { return mk(1, CN, r, 0, g, a, b, c, d, h, w, ch, it, mi, dp); }
EX void* CSharp_new_ClassificationTrainConfig__SWIG_5(CA, Aug* g, int it, int mi) { return mk(1, CN, r, 0, g, a, b, c, d, h, w, ch, it, mi); }
EX void* CSharp_new_ClassificationTrainConfig__SWIG_6(CA, Aug* g, int it) { return mk(1, CN, r, 0, g, a, b, c, d, h, w, ch, it); }
EX void* CSharp_new_ClassificationTrainConfig__SWIG_7(CA, Aug* g) { return mk(1, CN, r, 0, g, a, b, c, d, h, w, ch); }
EX void* CSharp_new_ClassificationTrainConfig__SWIG_8(CA) { return mk(1, CN, r, 0, 0, a, b, c, d, h, w, ch); }
#define SN "numberOfClasses validationRatio epochs modelCapacity unlabeledRatio strideRatio patchSize imageChannel inputDataType multiImgCount imageDepth numModelSelection minimumEpoch patience segmentationModelType"
#define SA int a, int b, int c, int d, IArr* r, int e, int f, int h, int ch
EX void* CSharp_new_SegmentationTrainConfig__SWIG_0() { return mk(2, "", 0, 0, 0); }
EX void* CSharp_new_SegmentationTrainConfig__SWIG_1(SA, Aug* g, int it, int mi, int dp, int ns, float me, i64 pt, int mt) { return mk(2, SN, r, 0, g, a, b, c, d, e, f, h, ch, it, mi, dp, ns, me, pt, mt); }
EX void* CSharp_new_SegmentationTrainConfig__SWIG_2(SA, Aug* g, int it, int mi, int dp, int ns, float me, i64 pt) { return mk(2, SN, r, 0, g, a, b, c, d, e, f, h, ch, it, mi, dp, ns, me, pt); }
EX void* CSharp_new_SegmentationTrainConfig__SWIG_3(SA, Aug* g, int it, int mi, int dp, int ns, float me) { return mk(2, SN, r, 0, g, a, b, c, d, e, f, h, ch, it, mi, dp, ns, me); }
EX void* CSharp_new_SegmentationTrainConfig__SWIG_4(SA, Aug* g, int it, int mi, int dp, int ns) { return mk(2, SN, r, 0, g, a, b, c, d, e, f, h, ch, it, mi, dp, ns); }
EX void* CSharp_new_SegmentationTrainConfig__SWIG_5(SA, Aug* g, int it, int mi, int dp) { return mk(2, SN, r, 0, g, a, b, c, d, e, f, h, ch, it, mi, dp); }
EX void* CSharp_new_SegmentationTrainConfig__SWIG_6(SA, Aug* g, int it, int mi) { return mk(2, SN, r, 0, g, a, b, c, d, e, f, h, ch, it, mi); }
EX void* CSharp_new_SegmentationTrainConfig__SWIG_7(SA, Aug* g, int it) { return mk(2, SN, r, 0, g, a, b, c, d, e, f, h, ch, it); }
EX void* CSharp_new_SegmentationTrainConfig__SWIG_8(SA, Aug* g) { return mk(2, SN, r, 0, g, a, b, c, d, e, f, h, ch); }
EX void* CSharp_new_SegmentationTrainConfig__SWIG_9(SA) { return mk(2, SN, r, 0, 0, a, b, c, d, e, f, h, ch); }
#define DN "numberOfClasses validationRatio epochs modelCapacity networkH networkW networkC inputDataType multiImgCount imageDepth detectionModelType numModelSelection minimumEpoch patience"
#define DA int a, int b, int c, int d, IArr* r, int h, int w, int ch, FArr* an
EX void* CSharp_new_DetectionTrainConfig__SWIG_0() { return mk(3, "", 0, 0, 0); }
EX void* CSharp_new_DetectionTrainConfig__SWIG_1(DA, Aug* g, int it, int mi, int dp, int mt, int ns, float me, i64 pt) { return mk(3, DN, r, an, g, a, b, c, d, h, w, ch, it, mi, dp, mt, ns, me, pt); }
EX void* CSharp_new_DetectionTrainConfig__SWIG_2(DA, Aug* g, int it, int mi, int dp, int mt, int ns, float me) { return mk(3, DN, r, an, g, a, b, c, d, h, w, ch, it, mi, dp, mt, ns, me); }
EX void* CSharp_new_DetectionTrainConfig__SWIG_3(DA, Aug* g, int it, int mi, int dp, int mt, int ns) { return mk(3, DN, r, an, g, a, b, c, d, h, w, ch, it, mi, dp, mt, ns); }
EX void* CSharp_new_DetectionTrainConfig__SWIG_4(DA, Aug* g, int it, int mi, int dp, int mt) { return mk(3, DN, r, an, g, a, b, c, d, h, w, ch, it, mi, dp, mt); }
EX void* CSharp_new_DetectionTrainConfig__SWIG_5(DA, Aug* g, int it, int mi, int dp) { return mk(3, DN, r, an, g, a, b, c, d, h, w, ch, it, mi, dp); }
EX void* CSharp_new_DetectionTrainConfig__SWIG_6(DA, Aug* g, int it, int mi) { return mk(3, DN, r, an, g, a, b, c, d, h, w, ch, it, mi); }
EX void* CSharp_new_DetectionTrainConfig__SWIG_7(DA, Aug* g, int it) { return mk(3, DN, r, an, g, a, b, c, d, h, w, ch, it); }
EX void* CSharp_new_DetectionTrainConfig__SWIG_8(DA, Aug* g) { return mk(3, DN, r, an, g, a, b, c, d, h, w, ch); }
EX void* CSharp_new_DetectionTrainConfig__SWIG_9(DA) { return mk(3, DN, r, an, 0, a, b, c, d, h, w, ch); }
#define ON "validationRatio epochs modelCapacity strideRatio patchSize imageChannel inputDataType multiImgCount imageDepth numModelSelection minimumEpoch patience"
#define OA int a, int b, int c, int d, int e, int f
EX void* CSharp_new_OneClassSegmentationTrainConfig__SWIG_0() { return mk(4, "", 0, 0, 0); }
EX void* CSharp_new_OneClassSegmentationTrainConfig__SWIG_1(OA, Aug* g, int it, int mi, int dp, int ns, float me, i64 pt) { return mk(4, ON, 0, 0, g, a, b, c, d, e, f, it, mi, dp, ns, me, pt); }
EX void* CSharp_new_OneClassSegmentationTrainConfig__SWIG_2(OA, Aug* g, int it, int mi, int dp, int ns, float me) { return mk(4, ON, 0, 0, g, a, b, c, d, e, f, it, mi, dp, ns, me); }
EX void* CSharp_new_OneClassSegmentationTrainConfig__SWIG_3(OA, Aug* g, int it, int mi, int dp, int ns) { return mk(4, ON, 0, 0, g, a, b, c, d, e, f, it, mi, dp, ns); }
EX void* CSharp_new_OneClassSegmentationTrainConfig__SWIG_4(OA, Aug* g, int it, int mi, int dp) { return mk(4, ON, 0, 0, g, a, b, c, d, e, f, it, mi, dp); }
EX void* CSharp_new_OneClassSegmentationTrainConfig__SWIG_5(OA, Aug* g, int it, int mi) { return mk(4, ON, 0, 0, g, a, b, c, d, e, f, it, mi); }
EX void* CSharp_new_OneClassSegmentationTrainConfig__SWIG_6(OA, Aug* g, int it) { return mk(4, ON, 0, 0, g, a, b, c, d, e, f, it); }
EX void* CSharp_new_OneClassSegmentationTrainConfig__SWIG_7(OA, Aug* g) { return mk(4, ON, 0, 0, g, a, b, c, d, e, f); }
EX void* CSharp_new_OneClassSegmentationTrainConfig__SWIG_8(OA) { return mk(4, ON, 0, 0, 0, a, b, c, d, e, f); }
#define PN "numberOfClasses validationRatio epochs networkH networkW networkC imageDepth minimumEpoch patience"
#define PA int a, int b, int c, IArr* r, int h, int w, int ch
EX void* CSharp_new_PostTrainConfig__SWIG_0(PA, Aug* g, int dp, float me, i64 pt) { return mk(7, PN, r, 0, g, a, b, c, h, w, ch, dp, me, pt); }
EX void* CSharp_new_PostTrainConfig__SWIG_1(PA, Aug* g, int dp, float me) { return mk(7, PN, r, 0, g, a, b, c, h, w, ch, dp, me); }
EX void* CSharp_new_PostTrainConfig__SWIG_2(PA, Aug* g, int dp) { return mk(7, PN, r, 0, g, a, b, c, h, w, ch, dp); }
EX void* CSharp_new_PostTrainConfig__SWIG_3(PA, Aug* g) { return mk(7, PN, r, 0, g, a, b, c, h, w, ch); }
EX void* CSharp_new_PostTrainConfig__SWIG_4(PA) { return mk(7, PN, r, 0, 0, a, b, c, h, w, ch); }
#define LN "numberOfClasses modelCapacity networkH networkW networkC inputDataType multiImgCount imageDepth"
EX void* CSharp_new_LabelNoiseDetectorConfig__SWIG_0() { return mk(1, "", 0, 0, 0); }
EX void* CSharp_new_LabelNoiseDetectorConfig__SWIG_1(int a, int b, int h, int w, int c, int it, int mi, int dp) { return mk(1, LN, 0, 0, 0, a, b, h, w, c, it, mi, dp); }
EX void* CSharp_new_LabelNoiseDetectorConfig__SWIG_2(int a, int b, int h, int w, int c, int it, int mi) { return mk(1, LN, 0, 0, 0, a, b, h, w, c, it, mi); }
EX void* CSharp_new_LabelNoiseDetectorConfig__SWIG_3(int a, int b, int h, int w, int c, int it) { return mk(1, LN, 0, 0, 0, a, b, h, w, c, it); }
EX void* CSharp_new_LabelNoiseDetectorConfig__SWIG_4(int a, int b, int h, int w, int c) { return mk(1, LN, 0, 0, 0, a, b, h, w, c); }
EX void* CSharp_new_FeatureVisualizerConfig(u64 h, u64 w, u64 c, u64 n, int dp, u64 ep, float px) { return mk(1, "networkH networkW networkC imageCount imageDepth epochs perplexity", 0, 0, 0, h, w, c, n, dp, ep, px); }

// ---- train data and evaluation lists: one item per image (several paths for comparison / multi-image data)
struct Item {
  std::vector<std::string> paths;
  int cls = -1;
  std::vector<float> soft;
  std::string label, labelJson, mask, maskJson;
  Rect roi;
  std::vector<Rect> rects;
  std::vector<DetRect> gt;
};
struct Data { int kind = 0, type = 1, st = OK; std::vector<Item> items; };
static int push(Data* d, const std::string& paths, int cls, FArr* soft, W lab, int labJson, RArr* rects, W mask, int maskJson, Rect* roi, int roiArg, DetArr* gt = nullptr) {
  if (roiArg && !roi) return raise(X_NULL, "Rect is null");
  if (!d) return E_IN;
  Item it;
  it.paths = splitLines(paths);
  it.cls = cls;
  (labJson ? it.labelJson : it.label) = U8(lab);
  (maskJson ? it.maskJson : it.mask) = U8(mask);
  if (soft) it.soft = soft->v, it.cls = std::max_element(soft->v.begin(), soft->v.end()) - soft->v.begin();
  if (rects) it.rects = rects->v;
  if (roi) it.roi = *roi;
  if (gt) for (auto& v : gt->v) it.gt.insert(it.gt.end(), v.begin(), v.end());
  if (it.paths.empty() || (d->kind == 1 && it.cls < -1)) return E_IN; // -1: no label (the feature visualizer's data)
  for (auto* p : {&it.label, &it.mask})
    if (!p->empty()) it.paths.push_back(*p);
  for (auto& p : it.paths)
    if (!fs::exists(p)) { setError("file not found: " + p); return E_IN; }
  it.paths.resize(it.paths.size() - !it.label.empty() - !it.mask.empty());
  d->items.push_back(it);
  return OK;
}
static std::string two(W a, W b) { return U8(a) + "\n" + U8(b); }
#define DATAAPI(N, K) \
  EX void* CSharp_new_##N##__SWIG_0(int t) { Data* d = new Data(); d->kind = K; d->type = t; return d; } \
  EX void* CSharp_new_##N##__SWIG_1() { return CSharp_new_##N##__SWIG_0(1); } \
  EX void CSharp_delete_##N(Data* d) { delete d; } \
  EX int CSharp_##N##_GetDataType(Data* d) { return d ? d->type : 0; } \
  EX i64 CSharp_##N##_GetTrainDataLength(Data* d) { return d ? d->items.size() : 0; } \
  EX int CSharp_##N##_Destroy(Data* d) { if (!d) return E_IN; d->items.clear(); return OK; } \
  EX int CSharp_##N##_GetStatus(Data* d) { return d ? d->st : E_IN; } \
  EX void* CSharp_##N##__getInternal(Data* d) { return d; } \
  EX int CSharp_##N##__resetInternal(Data* d, Data* o) { if (!d || !o) return E_IN; *d = *o; return OK; }
DATAAPI(ClassificationTrainData, 1) DATAAPI(DetectionTrainData, 3) DATAAPI(OneClassSegmentationTrainData, 4) DATAAPI(SegmentationTrainData, 2)
EX void* CSharp_new_SegmentationTrainData(int t) { return CSharp_new_SegmentationTrainData__SWIG_0(t); }
#define CTD(f) EX int CSharp_ClassificationTrainData_##f
CTD(PushSingleDataInfo__SWIG_0)(Data* d, W a, int c, W m, Rect* r) { return push(d, U8(a), c, 0, 0, 0, 0, m, 0, r, 1); }
CTD(PushSingleDataInfo__SWIG_1)(Data* d, W a, int c, W m) { return push(d, U8(a), c, 0, 0, 0, 0, m, 0, 0, 0); }
CTD(PushSingleDataInfo__SWIG_2)(Data* d, W a, int c) { return push(d, U8(a), c, 0, 0, 0, 0, 0, 0, 0, 0); }
CTD(PushSingleDataInfo__SWIG_3)(Data* d, W a, W l, int c, W m, Rect* r) { return push(d, U8(a), c, 0, l, 0, 0, m, 0, r, 1); }
CTD(PushSingleDataInfo__SWIG_4)(Data* d, W a, W l, int c, W m) { return push(d, U8(a), c, 0, l, 0, 0, m, 0, 0, 0); }
CTD(PushSingleDataInfo__SWIG_5)(Data* d, W a, W l, int c) { return push(d, U8(a), c, 0, l, 0, 0, 0, 0, 0, 0); }
CTD(PushSingleDataInfo__SWIG_6)(Data* d, W a, FArr* s, W m, Rect* r) { return s ? push(d, U8(a), -1, s, 0, 0, 0, m, 0, r, 1) : raise(X_NULL, "FloatArray is null"); }
CTD(PushSingleDataInfo__SWIG_7)(Data* d, W a, FArr* s, W m) { return s ? push(d, U8(a), -1, s, 0, 0, 0, m, 0, 0, 0) : raise(X_NULL, "FloatArray is null"); }
CTD(PushSingleDataInfo__SWIG_8)(Data* d, W a, FArr* s) { return s ? push(d, U8(a), -1, s, 0, 0, 0, 0, 0, 0, 0) : raise(X_NULL, "FloatArray is null"); }
CTD(PushComparisonDataInfo__SWIG_0)(Data* d, W a, W b, int c, W m, Rect* r) { return push(d, two(a, b), c, 0, 0, 0, 0, m, 0, r, 1); }
CTD(PushComparisonDataInfo__SWIG_1)(Data* d, W a, W b, int c, W m) { return push(d, two(a, b), c, 0, 0, 0, 0, m, 0, 0, 0); }
CTD(PushComparisonDataInfo__SWIG_2)(Data* d, W a, W b, int c) { return push(d, two(a, b), c, 0, 0, 0, 0, 0, 0, 0, 0); }
CTD(PushComparisonDataInfo__SWIG_3)(Data* d, W a, W b, FArr* s, W m, Rect* r) { return s ? push(d, two(a, b), -1, s, 0, 0, 0, m, 0, r, 1) : raise(X_NULL, "FloatArray is null"); }
CTD(PushComparisonDataInfo__SWIG_4)(Data* d, W a, W b, FArr* s, W m) { return s ? push(d, two(a, b), -1, s, 0, 0, 0, m, 0, 0, 0) : raise(X_NULL, "FloatArray is null"); }
CTD(PushComparisonDataInfo__SWIG_5)(Data* d, W a, W b, FArr* s) { return s ? push(d, two(a, b), -1, s, 0, 0, 0, 0, 0, 0, 0) : raise(X_NULL, "FloatArray is null"); }
CTD(PushMultiDataInfo__SWIG_0)(Data* d, W a, int c, W m, Rect* r) { return push(d, U8(a), c, 0, 0, 0, 0, m, 0, r, 1); }
CTD(PushMultiDataInfo__SWIG_1)(Data* d, W a, int c, W m) { return push(d, U8(a), c, 0, 0, 0, 0, m, 0, 0, 0); }
CTD(PushMultiDataInfo__SWIG_2)(Data* d, W a, int c) { return push(d, U8(a), c, 0, 0, 0, 0, 0, 0, 0, 0); }
CTD(PushMultiDataInfo__SWIG_3)(Data* d, W a, FArr* s, W m, Rect* r) { return s ? push(d, U8(a), -1, s, 0, 0, 0, m, 0, r, 1) : raise(X_NULL, "FloatArray is null"); }
CTD(PushMultiDataInfo__SWIG_4)(Data* d, W a, FArr* s, W m) { return s ? push(d, U8(a), -1, s, 0, 0, 0, m, 0, 0, 0) : raise(X_NULL, "FloatArray is null"); }
CTD(PushMultiDataInfo__SWIG_5)(Data* d, W a, FArr* s) { return s ? push(d, U8(a), -1, s, 0, 0, 0, 0, 0, 0, 0) : raise(X_NULL, "FloatArray is null"); }
CTD(PushSingleDataInfoWithJson__SWIG_0)(Data* d, W a, int c, W m, Rect* r) { return push(d, U8(a), c, 0, 0, 0, 0, m, 1, r, 1); }
CTD(PushSingleDataInfoWithJson__SWIG_1)(Data* d, W a, int c, W m) { return push(d, U8(a), c, 0, 0, 0, 0, m, 1, 0, 0); }
CTD(PushSingleDataInfoWithJson__SWIG_2)(Data* d, W a, W l, int c, W m, Rect* r) { return push(d, U8(a), c, 0, l, 1, 0, m, 1, r, 1); }
CTD(PushSingleDataInfoWithJson__SWIG_3)(Data* d, W a, W l, int c, W m) { return push(d, U8(a), c, 0, l, 1, 0, m, 1, 0, 0); }
CTD(PushComparisonDataInfoWithJson__SWIG_0)(Data* d, W a, W b, int c, W m, Rect* r) { return push(d, two(a, b), c, 0, 0, 0, 0, m, 1, r, 1); }
CTD(PushComparisonDataInfoWithJson__SWIG_1)(Data* d, W a, W b, int c, W m) { return push(d, two(a, b), c, 0, 0, 0, 0, m, 1, 0, 0); }
CTD(PushMultiDataInfoWithJson__SWIG_0)(Data* d, W a, int c, W m, Rect* r) { return push(d, U8(a), c, 0, 0, 0, 0, m, 1, r, 1); }
CTD(PushMultiDataInfoWithJson__SWIG_1)(Data* d, W a, int c, W m) { return push(d, U8(a), c, 0, 0, 0, 0, m, 1, 0, 0); }
#define DTD(f) EX int CSharp_DetectionTrainData_##f
#define RQ(x) if (!x) return raise(X_NULL, "RectArray is null");
DTD(PushSingleDataInfo__SWIG_0)(Data* d, W a, RArr* l, W m, Rect* r) { RQ(l) return push(d, U8(a), -1, 0, 0, 0, l, m, 0, r, 1); }
DTD(PushSingleDataInfo__SWIG_1)(Data* d, W a, RArr* l, W m) { RQ(l) return push(d, U8(a), -1, 0, 0, 0, l, m, 0, 0, 0); }
DTD(PushSingleDataInfo__SWIG_2)(Data* d, W a, RArr* l) { RQ(l) return push(d, U8(a), -1, 0, 0, 0, l, 0, 0, 0, 0); }
DTD(PushComparisonDataInfo__SWIG_0)(Data* d, W a, W b, RArr* l, W m, Rect* r) { RQ(l) return push(d, two(a, b), -1, 0, 0, 0, l, m, 0, r, 1); }
DTD(PushComparisonDataInfo__SWIG_1)(Data* d, W a, W b, RArr* l, W m) { RQ(l) return push(d, two(a, b), -1, 0, 0, 0, l, m, 0, 0, 0); }
DTD(PushComparisonDataInfo__SWIG_2)(Data* d, W a, W b, RArr* l) { RQ(l) return push(d, two(a, b), -1, 0, 0, 0, l, 0, 0, 0, 0); }
DTD(PushMultiDataInfo__SWIG_0)(Data* d, W a, RArr* l, W m, Rect* r) { RQ(l) return push(d, U8(a), -1, 0, 0, 0, l, m, 0, r, 1); }
DTD(PushMultiDataInfo__SWIG_1)(Data* d, W a, RArr* l, W m) { RQ(l) return push(d, U8(a), -1, 0, 0, 0, l, m, 0, 0, 0); }
DTD(PushMultiDataInfo__SWIG_2)(Data* d, W a, RArr* l) { RQ(l) return push(d, U8(a), -1, 0, 0, 0, l, 0, 0, 0, 0); }
DTD(PushSingleDataInfoWithJson__SWIG_0)(Data* d, W a, RArr* l, W m, Rect* r) { RQ(l) return push(d, U8(a), -1, 0, 0, 0, l, m, 1, r, 1); }
DTD(PushSingleDataInfoWithJson__SWIG_1)(Data* d, W a, RArr* l, W m) { RQ(l) return push(d, U8(a), -1, 0, 0, 0, l, m, 1, 0, 0); }
DTD(PushComparisonDataInfoWithJson__SWIG_0)(Data* d, W a, W b, RArr* l, W m, Rect* r) { RQ(l) return push(d, two(a, b), -1, 0, 0, 0, l, m, 1, r, 1); }
DTD(PushComparisonDataInfoWithJson__SWIG_1)(Data* d, W a, W b, RArr* l, W m) { RQ(l) return push(d, two(a, b), -1, 0, 0, 0, l, m, 1, 0, 0); }
DTD(PushMultiDataInfoWithJson__SWIG_0)(Data* d, W a, RArr* l, W m, Rect* r) { RQ(l) return push(d, U8(a), -1, 0, 0, 0, l, m, 1, r, 1); }
DTD(PushMultiDataInfoWithJson__SWIG_1)(Data* d, W a, RArr* l, W m) { RQ(l) return push(d, U8(a), -1, 0, 0, 0, l, m, 1, 0, 0); }
#define OTD(f) EX int CSharp_OneClassSegmentationTrainData_##f
OTD(PushSingleDataInfo__SWIG_0)(Data* d, W a, W m, Rect* r) { return push(d, U8(a), -1, 0, 0, 0, 0, m, 0, r, 1); }
OTD(PushSingleDataInfo__SWIG_1)(Data* d, W a, W m) { return push(d, U8(a), -1, 0, 0, 0, 0, m, 0, 0, 0); }
OTD(PushSingleDataInfo__SWIG_2)(Data* d, W a) { return push(d, U8(a), -1, 0, 0, 0, 0, 0, 0, 0, 0); }
OTD(PushComparisonDataInfo__SWIG_0)(Data* d, W a, W b, W m, Rect* r) { return push(d, two(a, b), -1, 0, 0, 0, 0, m, 0, r, 1); }
OTD(PushComparisonDataInfo__SWIG_1)(Data* d, W a, W b, W m) { return push(d, two(a, b), -1, 0, 0, 0, 0, m, 0, 0, 0); }
OTD(PushComparisonDataInfo__SWIG_2)(Data* d, W a, W b) { return push(d, two(a, b), -1, 0, 0, 0, 0, 0, 0, 0, 0); }
OTD(PushMultiDataInfo__SWIG_0)(Data* d, W a, W m, Rect* r) { return push(d, U8(a), -1, 0, 0, 0, 0, m, 0, r, 1); }
OTD(PushMultiDataInfo__SWIG_1)(Data* d, W a, W m) { return push(d, U8(a), -1, 0, 0, 0, 0, m, 0, 0, 0); }
OTD(PushMultiDataInfo__SWIG_2)(Data* d, W a) { return push(d, U8(a), -1, 0, 0, 0, 0, 0, 0, 0, 0); }
OTD(PushSingleDataInfoWithJson__SWIG_0)(Data* d, W a, W m, Rect* r) { return push(d, U8(a), -1, 0, 0, 0, 0, m, 1, r, 1); }
OTD(PushSingleDataInfoWithJson__SWIG_1)(Data* d, W a, W m) { return push(d, U8(a), -1, 0, 0, 0, 0, m, 1, 0, 0); }
OTD(PushComparisonDataInfoWithJson__SWIG_0)(Data* d, W a, W b, W m, Rect* r) { return push(d, two(a, b), -1, 0, 0, 0, 0, m, 1, r, 1); }
OTD(PushComparisonDataInfoWithJson__SWIG_1)(Data* d, W a, W b, W m) { return push(d, two(a, b), -1, 0, 0, 0, 0, m, 1, 0, 0); }
OTD(PushMultiDataInfoWithJson__SWIG_0)(Data* d, W a, W m, Rect* r) { return push(d, U8(a), -1, 0, 0, 0, 0, m, 1, r, 1); }
OTD(PushMultiDataInfoWithJson__SWIG_1)(Data* d, W a, W m) { return push(d, U8(a), -1, 0, 0, 0, 0, m, 1, 0, 0); }
EX int CSharp_SegmentationTrainData_PushSingleDataInfoWithJson(Data* d, W a, W l, W m, Rect* r) { return push(d, U8(a), -1, 0, l, 1, 0, m, 1, r, 1); }
EX int CSharp_SegmentationTrainData_PushComparisonDataInfoWithJson(Data* d, W a, W b, W l, W m, Rect* r) { return push(d, two(a, b), -1, 0, l, 1, 0, m, 1, r, 1); }
EX int CSharp_SegmentationTrainData_PushMultiDataInfoWithJson(Data* d, W a, W l, W m, Rect* r) { return push(d, U8(a), -1, 0, l, 1, 0, m, 1, r, 1); }
EX void* CSharp_new_EvalList() { return new Data(); }
EX void CSharp_delete_EvalList(Data* d) { delete d; }
EX int CSharp_EvalList_Append__SWIG_0(Data* d, W a, Rect* r, W m) { return push(d, U8(a), -1, 0, 0, 0, 0, m, 1, r, 1); }
EX int CSharp_EvalList_Append__SWIG_1(Data* d, W a, Rect* r) { return push(d, U8(a), -1, 0, 0, 0, 0, 0, 0, r, 1); }
EX int CSharp_EvalList_AppendEx(Data* d, W a, Rect* r, W m, W l) { return push(d, U8(a), -1, 0, l, 1, 0, m, 1, r, 1); }
EX int CSharp_EvalList__AppendForDet__SWIG_0(Data* d, W a, Rect* r, W m, DetArr* g) { return g ? push(d, U8(a), -1, 0, 0, 0, 0, m, 1, r, 1, g) : raise(X_NULL, "DetRectArrayOfArray is null"); }
EX int CSharp_EvalList__AppendForDet__SWIG_1(Data* d, W a, Rect* r) { return push(d, U8(a), -1, 0, 0, 0, 0, 0, 0, r, 1); }

// ---- model files (text): prototypes, pooled variance, thresholds, the training config and its history
struct Model {
  int type = 1, K = 0, D = 0, G = 0; // G: grid of the downsized image (0: pixel model)
  std::vector<float> mean, var, thr, lossE, lossL;
  float minLoss = 0, bestEpoch = 0, endEpoch = 0;
  std::vector<i64> trainCnt, valCnt;
  std::string saved, elapsed;
  Cfg cfg;
  std::map<std::string, float> props;
  int classes() const { return G ? K : K - 1; }
};
static bool saveModel(const Model& m, const std::string& path) {
  std::ofstream f(path);
  f.precision(9);
  auto vec = [&](const char* k, const auto& v) { f << k; for (auto x : v) f << ' ' << x; f << '\n'; };
  f << "TalmeVo234-model 2.3.4.11\ntype " << m.type << "\nK " << m.K << "\nD " << m.D << "\nG " << m.G << "\ninfo " << m.minLoss << ' ' << m.bestEpoch << ' ' << m.endEpoch << '\n';
  vec("mean", m.mean); vec("var", m.var); vec("thr", m.thr); vec("lossE", m.lossE); vec("lossL", m.lossL);
  vec("trainCnt", m.trainCnt); vec("valCnt", m.valCnt); vec("ratio", m.cfg.ratio); vec("anchors", m.cfg.anchors);
  vec("augb", m.cfg.aug.b); vec("augi", m.cfg.aug.i); vec("augf", m.cfg.aug.f);
  for (auto& p : m.cfg.p) f << "cfg " << p.first << ' ' << p.second << '\n';
  for (auto& n : m.cfg.names) f << "name " << n.first << ' ' << n.second << '\n';
  for (auto& p : m.props) f << "prop " << p.first << ' ' << p.second << '\n';
  f << "saved " << m.saved << "\nelapsed " << m.elapsed << '\n';
  return (bool)f;
}
static bool loadModel(const std::string& path, Model& m) {
  std::ifstream f(path);
  std::string line, k;
  if (!std::getline(f, line) || line.rfind("TalmeVo234-model", 0)) return false;
  m = Model();
  while (std::getline(f, line)) {
    std::istringstream s(line);
    s >> k;
    auto rd = [&](auto& v) { v.clear(); typename std::decay_t<decltype(v)>::value_type x; while (s >> x) v.push_back(x); };
    auto arr = [&](auto* a, int n) { for (int i = 0; i < n; i++) s >> a[i]; };
    std::string n, rest;
    if (k == "type") s >> m.type; else if (k == "K") s >> m.K; else if (k == "D") s >> m.D; else if (k == "G") s >> m.G;
    else if (k == "info") s >> m.minLoss >> m.bestEpoch >> m.endEpoch;
    else if (k == "mean") rd(m.mean); else if (k == "var") rd(m.var); else if (k == "thr") rd(m.thr);
    else if (k == "lossE") rd(m.lossE); else if (k == "lossL") rd(m.lossL); else if (k == "trainCnt") rd(m.trainCnt);
    else if (k == "valCnt") rd(m.valCnt); else if (k == "ratio") rd(m.cfg.ratio); else if (k == "anchors") rd(m.cfg.anchors);
    else if (k == "augb") arr(m.cfg.aug.b, 17); else if (k == "augi") arr(m.cfg.aug.i, 2); else if (k == "augf") arr(m.cfg.aug.f, 7);
    else if (k == "cfg") { double v; s >> n >> v; m.cfg.p[n] = v; }
    else if (k == "prop") { float v; s >> n >> v; m.props[n] = v; }
    else if (k == "name") { int i; s >> i; std::getline(s >> std::ws, rest); m.cfg.names[i] = rest; }
    else if (k == "saved" || k == "elapsed") std::getline(s >> std::ws, k == "saved" ? m.saved : m.elapsed);
  }
  m.cfg.kind = m.type;
  return m.K > 0 && m.D > 0 && m.mean.size() == (size_t)m.K * m.D && m.var.size() == (size_t)m.D;
}

struct TMI {
  Aug aug; IArr ratio; FArr lossE, lossL, anchors; LArr trainCnt, valCnt;
  float minimumEpoch = 0, savedModelEpoch = 0, minLoss = 0, endEpoch = 0;
  u64 multiImgCount = 0, numberOfClasses = 0, networkHeight = 0, networkWidth = 0, networkChannel = 0, validationRatio = 0, epochs = 0,
      modelCapacity = 0, numModelSelection = 0, strideRatio = 0, unlabeledRatio = 0, numTrainImage = 0, numValidationImage = 0;
  i64 patience = 0;
  std::string trainElapsedTime, modelSavedTime, modelVersion;
  int modelType = 0, inputDataType = 0, imageDepth = 0;
};
EX void* CSharp_new_TrainedModelInfo() { return new TMI(); }
EX void CSharp_delete_TrainedModelInfo(TMI* t) { delete t; }
EX u8 CSharp_TrainedModelInfo_BUFF_SIZE_get() { return 255; }
#define TG(n, f) EX void* CSharp_TrainedModelInfo_##n##_get(TMI* t) { return t ? &t->f : nullptr; }
TG(augmentationConfig, aug) TG(dataRatio, ratio) TG(epochForLossGraph, lossE) TG(lossForLossGraph, lossL) TG(anchors, anchors)
TG(trainImgCounts, trainCnt) TG(validationImgCounts, valCnt)
EX void CSharp_TrainedModelInfo_augmentationConfig_set(TMI* t, Aug* a) { if (t && a) t->aug = *a; }
#define TI(T, n) GS(TrainedModelInfo, TMI, T, n, n)
TI(float, minimumEpoch) TI(float, savedModelEpoch) TI(float, minLoss) TI(float, endEpoch) TI(u64, multiImgCount) TI(u64, numberOfClasses)
TI(u64, networkHeight) TI(u64, networkWidth) TI(u64, networkChannel) TI(u64, validationRatio) TI(u64, epochs) TI(u64, modelCapacity)
TI(u64, numModelSelection) TI(u64, strideRatio) TI(u64, unlabeledRatio) TI(u64, numTrainImage) TI(u64, numValidationImage)
TI(i64, patience) TI(int, modelType) TI(int, inputDataType) TI(int, imageDepth)
#define TS(n) \
  EX char* CSharp_TrainedModelInfo_##n##_get(TMI* t) { return strdup(t ? t->n.c_str() : ""); } \
  EX void CSharp_TrainedModelInfo_##n##_set(TMI* t, const char* v) { if (t) t->n = v ? v : ""; }
TS(trainElapsedTime) TS(modelSavedTime) TS(modelVersion)
EX int CSharp_UnitFunction_GetTrainedModelInfo(TMI* t, W path) {
  if (!t) return raise(X_NULL, "TrainedModelInfo is null");
  Model m;
  if (!loadModel(U8(path), m)) { setError("cannot read model " + U8(path)); return E_IN; }
  const Cfg& c = m.cfg;
  bool px = c.p.count("patchSize");
  *t = TMI();
  t->aug = c.aug; t->ratio.v = c.ratio; t->lossE.v = m.lossE; t->lossL.v = m.lossL; t->anchors.v = c.anchors;
  t->trainCnt.v = m.trainCnt; t->valCnt.v = m.valCnt;
  if (!m.G) for (auto* v : {&t->trainCnt.v, &t->valCnt.v}) if (!v->empty()) v->erase(v->begin()); // one count per class, no background
  t->minimumEpoch = c.g("minimumEpoch"); t->savedModelEpoch = m.bestEpoch; t->minLoss = m.minLoss; t->endEpoch = m.endEpoch;
  t->multiImgCount = c.g("multiImgCount", 1); t->numberOfClasses = m.classes();
  t->networkHeight = c.g(px ? "patchSize" : "networkH"); t->networkWidth = c.g(px ? "patchSize" : "networkW");
  t->networkChannel = c.g(px ? "imageChannel" : "networkC", 3); t->validationRatio = c.g("validationRatio");
  t->epochs = c.g("epochs"); t->modelCapacity = c.g("modelCapacity"); t->numModelSelection = c.g("numModelSelection", 1);
  t->strideRatio = c.g("strideRatio"); t->unlabeledRatio = c.g("unlabeledRatio");
  t->patience = c.g("patience") < 0x1p63 ? (i64)c.g("patience") : INT64_MAX; // long.MaxValue (no patience) is 2^63 as a double
  for (i64 n : m.trainCnt) t->numTrainImage += n;
  for (i64 n : m.valCnt) t->numValidationImage += n;
  t->trainElapsedTime = m.elapsed; t->modelSavedTime = m.saved; t->modelVersion = "2.3.4.11";
  t->modelType = m.type; t->inputDataType = c.g("inputDataType", 1); t->imageDepth = c.g("imageDepth", 1);
  return OK;
}
EX void* CSharp_UnitFunction_GetAllClassNames(W path) {
  Msg* r = new Msg();
  Model m;
  if (loadModel(U8(path), m))
    for (int k = 0; k < m.classes(); k++) r->data += (k ? u"\n" : u"") + U16(m.cfg.names.count(k) ? m.cfg.names[k] : "Class" + std::to_string(k));
  return r;
}
static int checkModel(int type, int imgCnt, int classes, W path) {
  Model m;
  if (!loadModel(U8(path), m)) return E_IN;
  return (!type || type == m.type) && classes == m.classes() && (imgCnt <= 0 || imgCnt == m.cfg.g("multiImgCount", 1)) ? OK : E_IN;
}
EX int CSharp_UnitFunction_isImportableModel(int t, int n, int c, W p) { return checkModel(t, n, c, p); }
EX int CSharp_UnitFunction_isContinueTrainableBaseModel(int t, int n, int c, W p) { return checkModel(t, n, c, p); }
EX int CSharp_UnitFunction_SetCustomPropertyToModelFile_float(W path, const char* key, float v) {
  Model m;
  if (!key || !*key || !loadModel(U8(path), m)) return E_IN;
  m.props[key] = v;
  return saveModel(m, U8(path)) ? OK : E_SYS;
}
EX int CSharp_UnitFunction_GetCustomPropertyFromModelFile_float(W path, const char* key, float* v) {
  Model m;
  if (!key || !loadModel(U8(path), m) || !m.props.count(key)) return E_IN;
  *v = m.props[key];
  return OK;
}

// ---- images of one item: colour (3 channels), cropped to the ROI, with the mask of ignored pixels
struct Loaded { std::vector<Img> im; std::vector<u8> mask; int w = 0, h = 0; Rect roi; };
static void prep(Loaded& L, Rect roi, const Img* maskImg, const std::string& maskJson) {
  int W0 = L.im[0].w, H0 = L.im[0].h;
  if (!hasRoi(roi) || roi.x + roi.width > (u64)W0 || roi.y + roi.height > (u64)H0) roi = Rect{0, 0, (u64)W0, (u64)H0};
  auto fit = [&](const Img& m) { return crop(m.w == W0 && m.h == H0 ? m : resize(m, W0, H0), roi); };
  for (auto& m : L.im) m = toChannels(fit(m), 3);
  L.w = roi.width; L.h = roi.height; L.roi = roi;
  L.mask.assign((size_t)L.w * L.h, 0);
  if (maskImg && !maskImg->empty()) {
    Img m = fit(*maskImg);
    for (size_t i = 0; i < L.mask.size(); i++) L.mask[i] = m.at(i % L.w, i / L.w, 0) > 0;
  }
  if (!maskJson.empty()) drawShapes(L.mask, L.w, L.h, parseShapes(maskJson), roi.x, roi.y, false);
}
static std::string loadItem(const Item& it, Loaded& L) {
  L = Loaded();
  for (auto& p : it.paths) {
    Img m;
    if (!loadImage(p, m)) return "cannot read image " + p;
    L.im.push_back(m);
  }
  Img mask;
  if (!it.mask.empty() && !loadImage(it.mask, mask)) return "cannot read mask image " + it.mask;
  prep(L, it.roi, &mask, it.maskJson);
  return "";
}
static bool fromImage(const ImageData* im, const ImageData* mask, Loaded& L) {
  if (!im || im->im.empty()) return false;
  L = Loaded();
  L.im = im->im;
  prep(L, im->roi, mask && !mask->im.empty() ? &mask->im[0] : nullptr, "");
  return true;
}
// Area mean of every cell of a G x G grid, 3 channels per image, over the pixels that are not masked.
static std::vector<float> thumb(const Loaded& L, int G) {
  std::vector<float> f;
  for (auto& m : L.im) {
    std::vector<double> s(G * G * 3), n(G * G);
    for (int y = 0; y < L.h; y++)
      for (int x = 0; x < L.w; x++) {
        if (L.mask[(size_t)y * L.w + x]) continue;
        int c = y * G / L.h * G + x * G / L.w;
        n[c]++;
        for (int k = 0; k < 3; k++) s[3 * c + k] += m.at(x, y, k);
      }
    for (int c = 0; c < G * G; c++) for (int k = 0; k < 3; k++) f.push_back(n[c] ? s[3 * c + k] / n[c] : .5f);
  }
  return f;
}
static void pixel(const Loaded& L, size_t i, float* x) {
  for (size_t j = 0; j < L.im.size(); j++) for (int k = 0; k < 3; k++) x[3 * j + k] = L.im[j].at(i % L.w, i / L.w, k);
}
// Class raster of an item: 0 background, c + 1 for class c (label JSON shapes, detection rects, or a label image).
static std::vector<u8> labels(const Item& it, const Loaded& L) {
  std::vector<u8> lab((size_t)L.w * L.h, 0);
  Img li;
  if (!it.label.empty() && loadImage(it.label, li)) {
    Loaded T; T.im = {li}; prep(T, L.roi, nullptr, "");
    for (size_t i = 0; i < lab.size(); i++) lab[i] = (u8)lrintf(T.im[0].at(i % L.w, i / L.w, 0) * 255);
  }
  if (!it.labelJson.empty()) drawShapes(lab, L.w, L.h, parseShapes(it.labelJson), L.roi.x, L.roi.y, true);
  for (auto& r : it.rects)
    for (i64 y = std::max<i64>(0, r.y - L.roi.y); y < std::min<i64>(L.h, r.y + r.height - L.roi.y); y++)
      for (i64 x = std::max<i64>(0, r.x - L.roi.x); x < std::min<i64>(L.w, r.x + r.width - L.roi.x); x++) lab[y * L.w + x] = std::min<u64>(r.cls + 1, 255);
  return lab;
}

// ---- the prototype classifier
static void probs(const Model& m, const float* x, float* p, float temp = 1) {
  float mx = -1e30f, sum = 0;
  for (int k = 0; k < m.K; k++) {
    double d = 0;
    for (int j = 0; j < m.D; j++) { double e = x[j] - m.mean[k * m.D + j]; d += e * e / m.var[j]; }
    p[k] = -2 * d / m.D / temp;
    mx = std::max(mx, p[k]);
  }
  for (int k = 0; k < m.K; k++) sum += p[k] = expf(p[k] - mx);
  for (int k = 0; k < m.K; k++) p[k] /= sum;
}
static int top(const std::vector<float>& p, float* unc) {
  int k = std::max_element(p.begin(), p.end()) - p.begin();
  float second = 0;
  for (size_t j = 0; j < p.size(); j++) if ((int)j != k) second = std::max(second, p[j]);
  if (unc) *unc = p.size() > 1 ? 1 - (p[k] - second) : 0;
  return k;
}
struct Samples { int D = 0; std::vector<float> x; std::vector<int> y; };

struct Res {
  struct Saved { std::string path; int iter; float loss, epoch; };
  struct Ev {
    i64 cls = -1; float unc = 0, score = 0;
    std::vector<float> prob, dist, iou, iouCls;
    std::string img, pmap, umap, dbg, contour;
    std::vector<Rect> rects; std::vector<DetRect> det; std::vector<int32_t> iouIdx, conf;
  };
  std::vector<Saved> saved;
  std::vector<Ev> ev;
  std::vector<float> out; // label-noise scores, or the 2-D feature map
};
struct Opt { const std::vector<float>*pt = 0, *ut = 0; const std::vector<Size>* mins = 0; const std::vector<u8>* andc = 0; float conf = 0, temp = 1; };
static const std::vector<float>* V(FArr* a) { return a ? &a->v : nullptr; }

static Res::Ev evalCls(const Model& m, const Loaded& L, const Opt& o, Img* heat) {
  Res::Ev e;
  std::vector<float> f = thumb(L, m.G);
  e.prob.resize(m.K);
  probs(m, f.data(), e.prob.data(), o.temp);
  e.cls = top(e.prob, &e.unc);
  if ((o.pt && (size_t)e.cls < o.pt->size() && e.prob[e.cls] < (*o.pt)[e.cls]) || (o.ut && (size_t)e.cls < o.ut->size() && e.unc > (*o.ut)[e.cls])) e.cls = -1;
  if (heat) { // closeness of every grid cell to the predicted class
    Img g(m.G, m.G, 1);
    for (int c = 0; c < m.G * m.G; c++) {
      double d = 0;
      for (int k = 0; k < 3; k++) { double t = f[3 * c + k] - m.mean[std::max<i64>(e.cls, 0) * m.D + 3 * c + k]; d += t * t / m.var[3 * c + k]; }
      g.set(c % m.G, c / m.G, 0, expf(-d / 6));
    }
    *heat = resize(g, L.w, L.h);
  }
  return e;
}
struct PixOut { std::vector<u8> lab; std::vector<float> prob, pk, unc; std::vector<Blob> kept; };
static PixOut evalPix(const Model& m, const Loaded& L, const Opt& o) {
  PixOut r;
  size_t n = (size_t)L.w * L.h;
  r.lab.assign(n, 0); r.prob.assign(n, 0); r.pk.assign(n, 0); r.unc.assign(n, 0);
  std::vector<float> x(m.D), p(m.K);
  for (size_t i = 0; i < n; i++) {
    if (L.mask[i]) continue;
    pixel(L, i, x.data());
    probs(m, x.data(), p.data(), o.temp);
    int k = top(p, &r.unc[i]);
    r.prob[i] = 1 - p[0]; r.pk[i] = p[k];
    if (k && ((o.pt && (size_t)k - 1 < o.pt->size() && p[k] < (*o.pt)[k - 1]) || (o.ut && (size_t)k - 1 < o.ut->size() && r.unc[i] > (*o.ut)[k - 1]))) k = 0;
    r.lab[i] = k;
  }
  for (auto& b : blobs(r.lab, L.w, L.h)) {
    int c = r.lab[b.px[0]] - 1;
    u64 bw = b.x1 - b.x0 + 1, bh = b.y1 - b.y0 + 1;
    bool andc = o.andc && (size_t)c < o.andc->size() ? (*o.andc)[c] : true;
    if (o.mins && (size_t)c < o.mins->size()) {
      const Size& s = (*o.mins)[c];
      if (andc ? (bw < s.width || bh < s.height) : (bw < s.width && bh < s.height)) { for (int q : b.px) r.lab[q] = 0; continue; }
    }
    r.kept.push_back(b);
  }
  return r;
}
static float iou(const Rect& a, const Rect& b) {
  double ix = std::max(0., std::min<double>(a.x + a.width, b.x + b.width) - std::max(a.x, b.x));
  double iy = std::max(0., std::min<double>(a.y + a.height, b.y + b.height) - std::max(a.y, b.y));
  double u = (double)a.width * a.height + (double)b.width * b.height - ix * iy;
  return u > 0 ? ix * iy / u : 0;
}
static Rect box(const Blob& b, int c) { return Rect{(u64)b.x0, (u64)b.y0, (u64)(b.x1 - b.x0 + 1), (u64)(b.y1 - b.y0 + 1), (u64)c}; }
static Res::Ev evalSeg(const Model& m, const Loaded& L, const Opt& o, const std::string& labelJson, PixOut& r) {
  Res::Ev e;
  r = evalPix(m, L, o);
  std::string s = "{\"Array\":[";
  for (size_t i = 0; i < r.kept.size(); i++) {
    auto& b = r.kept[i];
    float mp = 0, mu = 0;
    for (int q : b.px) mp = std::max(mp, r.pk[q]), mu = std::max(mu, r.unc[q]);
    e.rects.push_back(box(b, r.lab[b.px[0]] - 1));
    s += (i ? "," : "") + shapeJson(r.lab[b.px[0]] - 1, trace(L.w, b), b, mp, mu);
  }
  e.contour = s + "]}";
  // per label (in the given order): best pixel IoU with a predicted region of its class, and that region; per class
  // three counts: labels found (touched by a region of their class), labels missed, regions touching no label of theirs
  int C = m.classes();
  e.conf.assign(3 * C, 0); e.iouCls.assign(C, 0);
  std::vector<int> hit(r.kept.size()), n(C);
  for (auto& sh : parseShapes(labelJson)) {
    std::vector<u8> one((size_t)L.w * L.h, 0);
    drawShapes(one, L.w, L.h, {sh}, L.roi.x, L.roi.y, true);
    double area = 0;
    for (size_t i = 0; i < one.size(); i++) area += one[i] && !L.mask[i];
    int best = -1; float bi = 0;
    for (size_t k = 0; k < r.kept.size(); k++) {
      if (r.lab[r.kept[k].px[0]] - 1 != sh.cls) continue;
      double in = 0;
      for (int q : r.kept[k].px) in += one[q] > 0;
      hit[k] |= in > 0;
      if (in / (area + r.kept[k].n - in) > bi) bi = in / (area + r.kept[k].n - in), best = k;
    }
    e.iouIdx.push_back(best); e.iou.push_back(bi);
    if (sh.cls >= 0 && sh.cls < C) e.conf[3 * sh.cls + (best < 0)]++, e.iouCls[sh.cls] += bi, n[sh.cls]++;
  }
  for (size_t k = 0; k < r.kept.size(); k++) if (!hit[k]) e.conf[3 * (r.lab[r.kept[k].px[0]] - 1) + 2]++;
  for (int c = 0; c < C; c++) if (n[c]) e.iouCls[c] /= n[c];
  return e;
}
// Detection: pixel regions as boxes; with ground truth, the IoU of each box and three counts per class.
static Res::Ev evalDet(const Model& m, const Loaded& L, const Opt& o, const std::vector<DetRect>* gt, float iouThr) {
  Res::Ev e;
  PixOut r = evalPix(m, L, o);
  for (auto& b : r.kept) {
    DetRect d{(u64)b.x0, (u64)b.y0, (u64)(b.x1 - b.x0 + 1), (u64)(b.y1 - b.y0 + 1), (u64)(r.lab[b.px[0]] - 1), 0, 0};
    for (int q : b.px) d.prob += r.pk[q] / b.n, d.uncertainty += r.unc[q] / b.n;
    if (d.prob >= o.conf) e.det.push_back(d);
  }
  if (!gt) return e;
  // per ground-truth box (in the given order): best IoU with a prediction of its class, and that prediction; per class
  // three counts: boxes matched one to one at iouThr (correct), boxes left (missed), predictions left (false)
  int C = m.classes();
  e.conf.assign(3 * C, 0); e.iouCls.assign(C, 0);
  std::vector<int> used(e.det.size()), hits(C);
  auto R = [](const DetRect& d) { return Rect{d.x, d.y, d.width, d.height, d.classNumber}; };
  for (auto& g : *gt) {
    int best = -1, pick = -1; float bi = 0, pv = 0;
    for (size_t k = 0; k < e.det.size(); k++) {
      float v = e.det[k].classNumber == g.classNumber ? iou(R(e.det[k]), R(g)) : 0;
      if (v > bi) bi = v, best = k;
      if (v > pv && !used[k]) pv = v, pick = k;
    }
    e.iouIdx.push_back(best); e.iou.push_back(bi);
    if (g.classNumber >= (u64)C) continue;
    bool ok = pick >= 0 && pv >= iouThr;
    if (ok) used[pick] = 1, e.iouCls[g.classNumber] += pv, hits[g.classNumber]++;
    e.conf[3 * g.classNumber + !ok]++;
  }
  for (size_t k = 0; k < e.det.size(); k++) if (!used[k]) e.conf[3 * e.det[k].classNumber + 2]++;
  for (int c = 0; c < C; c++) if (hits[c]) e.iouCls[c] /= hits[c];
  return e;
}
// One-class: per-cell z-score of the downsized image against the normal images, upsampled, smoothed over the
// normalisation window and turned into a defect probability (0.5 at the threshold learned from the training images).
static std::vector<float> evalOcs(const Model& m, const Loaded& L, u64 nw, u64 nh) {
  std::vector<float> f = thumb(L, m.G), z(m.G * m.G, 0), p((size_t)L.w * L.h);
  int per = m.D / (m.G * m.G);
  for (int j = 0; j < m.D; j++) z[j / 3 % (m.G * m.G)] += fabsf(f[j] - m.mean[j]) / sqrtf(m.var[j]) / per;
  for (int y = 0; y < L.h; y++)
    for (int x = 0; x < L.w; x++) {
      float fx = std::min(std::max((x + .5f) * m.G / L.w - .5f, 0.f), m.G - 1.f), fy = std::min(std::max((y + .5f) * m.G / L.h - .5f, 0.f), m.G - 1.f);
      int x0 = fx, y0 = fy, x1 = std::min(x0 + 1, m.G - 1), y1 = std::min(y0 + 1, m.G - 1);
      float ax = fx - x0, ay = fy - y0;
      p[(size_t)y * L.w + x] = (z[y0 * m.G + x0] * (1 - ax) + z[y0 * m.G + x1] * ax) * (1 - ay) + (z[y1 * m.G + x0] * (1 - ax) + z[y1 * m.G + x1] * ax) * ay;
    }
  if (nw > 1 || nh > 1) { // box filter over the window, with an integral image
    std::vector<double> s((size_t)(L.w + 1) * (L.h + 1), 0);
    for (int y = 0; y < L.h; y++) for (int x = 0; x < L.w; x++) s[(y + 1) * (L.w + 1) + x + 1] = p[(size_t)y * L.w + x] + s[y * (L.w + 1) + x + 1] + s[(y + 1) * (L.w + 1) + x] - s[y * (L.w + 1) + x];
    int rx = std::max<u64>(nw, 1) / 2, ry = std::max<u64>(nh, 1) / 2;
    for (int y = 0; y < L.h; y++)
      for (int x = 0; x < L.w; x++) {
        int a = std::max(0, x - rx), b = std::max(0, y - ry), c = std::min(L.w, x + rx + 1), d = std::min(L.h, y + ry + 1);
        p[(size_t)y * L.w + x] = (s[d * (L.w + 1) + c] - s[b * (L.w + 1) + c] - s[d * (L.w + 1) + a] + s[b * (L.w + 1) + a]) / ((c - a) * (d - b));
      }
  }
  float t = m.thr.empty() ? 3 : m.thr[0];
  for (size_t i = 0; i < p.size(); i++) p[i] = L.mask[i] ? 0 : 1 - expf(-0.6931f * (p[i] / t) * (p[i] / t));
  return p;
}
static void ocsScore(const std::vector<float>& p, float& score, std::vector<float>& dist) {
  score = 0; dist.assign(256, 0); // 256 bins, bin j from j/256
  for (float v : p) score = std::max(score, v), dist[std::min(255, (int)(v * 256))] += 1.f / p.size();
}
static Img mapImg(const std::vector<float>& v, int w, int h) { Img g(w, h, 1); for (size_t i = 0; i < v.size(); i++) g.set(i % w, i / w, 0, v[i]); return g; }

// ---- background runs (trainers and jobs): message queue, stop request, results
struct Run {
  std::mutex mu;
  std::deque<Msg> q;
  std::atomic<bool> stop{false}, busy{false}, done{false}; // done: results complete (set before the final message)
  std::thread th;
  int st = OK;
  std::string err;
  Res res;
  Model model;
  void post(const std::string& json, int type = 1, Msg m = Msg()) {
    m.data = U16(json); m.type = type;
    std::lock_guard<std::mutex> l(mu);
    q.push_back(m);
  }
  Msg* pop() {
    std::lock_guard<std::mutex> l(mu);
    Msg* m = new Msg();
    if (!q.empty()) *m = q.front(), q.pop_front();
    return m;
  }
  bool empty() { std::lock_guard<std::mutex> l(mu); return q.empty(); }
  ~Run() { stop = true; if (th.joinable()) th.join(); }
};
static std::string J(std::initializer_list<std::pair<const char*, std::string>> kv) {
  std::string s = "{";
  for (auto& p : kv) {
    s += (s.size() > 1 ? ",\"" : "\"") + std::string(p.first) + "\":\"";
    for (char c : p.second) s += c == '"' || c == '\\' ? std::string("\\") + c : std::string(1, c);
    s += "\"";
  }
  return s + "}";
}
static std::string F(double v) { char b[32]; snprintf(b, sizeof b, "%.6g", v); return b; }
static std::string N(i64 v) { return std::to_string(v); }

struct Task {
  int type = 0; // JobType: 1-4 evaluation, 5-9 training; 20 feature map
  Cfg cfg;
  std::string save, base, model, out;
  Data train, val, list;
  int input = 1;
  std::vector<float> pt, ut;
  std::vector<Size> mins;
  std::vector<u8> andc;
  float iouThr = .5f, conf = 0;
  Size norm;
  bool debug = false;
};
static int fail(Run& r, const std::string& msg, bool eval = false) {
  r.err = msg;
  setError(msg);
  r.post(eval ? J({{"EVALUATING_STAT", "ERROR"}, {"ERROR_MSG", msg}}) : J({{"TRAINNING_STAT", "ERROR"}, {"ERROR_TYPE", "DATA_FAIL"}, {"ERROR_MSG", msg}}), 4);
  return E_IN;
}
// One sample per item (downsized image; grid G), or sampled pixels of every item (G == 0) with their class raster.
static std::string collect(const std::vector<const Item*>& items, int G, int K, Samples& S, std::vector<i64>& cnt, Run& r) {
  cnt.assign(std::max(K, 1), 0);
  for (auto* it : items) {
    if (r.stop) return "";
    Loaded L;
    std::string err = loadItem(*it, L);
    if (!err.empty()) return err;
    if (G) {
      std::vector<float> f = thumb(L, G);
      int y = K == 1 ? 0 : it->cls;
      if (y < 0 || y >= K) return "class index " + N(y) + " out of range for " + it->paths[0];
      if (S.D && (size_t)S.D != f.size()) return "image count of " + it->paths[0] + " differs from the others";
      S.D = f.size(); S.x.insert(S.x.end(), f.begin(), f.end()); S.y.push_back(y); cnt[y]++;
      continue;
    }
    std::vector<u8> lab = labels(*it, L);
    S.D = 3 * L.im.size();
    std::vector<float> x(S.D);
    std::vector<bool> seen(K);
    size_t step = std::max<size_t>(1, sqrt((double)lab.size() / 4096));
    for (int yy = 0; yy < L.h; yy += step)
      for (int xx = 0; xx < L.w; xx += step) {
        size_t i = (size_t)yy * L.w + xx;
        if (L.mask[i]) continue;
        if (lab[i] >= K) return "label class " + N(lab[i] - 1) + " out of range in " + it->paths[0];
        pixel(L, i, x.data());
        S.x.insert(S.x.end(), x.begin(), x.end()); S.y.push_back(lab[i]); seen[lab[i]] = true;
      }
    for (int k = 0; k < K; k++) cnt[k] += seen[k];
  }
  return "";
}
static std::string stamp() { char b[32]; time_t t = time(0); strftime(b, sizeof b, "%m-%d-%Y %H:%M", localtime(&t)); return b; }
static std::string since(std::chrono::steady_clock::time_point t0, bool days = false) { // "H:MM:SS.ffff" (train messages) or "d, hh:mm:ss" (model info)
  double s = std::chrono::duration<double>(std::chrono::steady_clock::now() - t0).count();
  char b[32];
  if (days) snprintf(b, sizeof b, "%d, %02d:%02d:%02d", (int)s / 86400, (int)s / 3600 % 24, (int)s / 60 % 60, (int)s % 60);
  else snprintf(b, sizeof b, "%d:%02d:%07.4f", (int)s / 3600, (int)s / 60 % 60, fmod(s, 60));
  return b;
}

static int train(Task& t, Run& r) {
  auto t0 = std::chrono::steady_clock::now();
  const Cfg& c = t.cfg;
  r.post(J({{"TRAINNING_STAT", "START"}}));
  bool pix = t.type == 6 || t.type == 7, ocs = t.type == 8;
  int G = ocs ? 16 : pix ? 0 : 8, nCls = c.g("numberOfClasses");
  if (nCls <= 0) for (auto& it : t.train.items) nCls = std::max(nCls, it.cls + 1);
  int K = ocs || t.type == 20 ? 1 : pix ? nCls + 1 : nCls;
  if (t.train.items.empty() || K < 1) return fail(r, "no train data");
  std::vector<const Item*> tr, va;
  int vr = c.g("validationRatio");
  for (size_t i = 0; i < t.train.items.size(); i++) ((t.val.items.empty() && t.type < 9 && (i + 1) * vr / 100 > i * vr / 100) ? va : tr).push_back(&t.train.items[i]);
  for (auto& it : t.val.items) va.push_back(&it);
  if (tr.empty()) std::swap(tr, va);
  Samples S, V;
  Model m;
  std::string err = collect(tr, G, K, S, m.trainCnt, r);
  if (!err.empty()) return fail(r, err);
  r.post(J({{"TRAINNING_STAT", "TRAIN_IMAGELOAD"}, {"completedNum", N(tr.size())}, {"totalNum", N(tr.size())}}));
  err = va.empty() ? "" : collect(va, G, K, V, m.valCnt, r);
  if (!err.empty()) return fail(r, err);
  if (r.stop) return OK;
  if (V.y.empty() || V.D != S.D) V = S; // no validation images: the loss is measured on the training images
  r.post(J({{"TRAINNING_STAT", "VALIDATION_IMAGELOAD"}, {"completedNum", N(va.size())}, {"totalNum", N(va.size())}}));
  if (S.y.empty()) return fail(r, "no usable pixels in the train data");
  m.type = c.kind; m.K = K; m.D = S.D; m.G = G; m.cfg = c;
  size_t n = S.y.size(), D = S.D;
  // targets: class means (the global mean where a class has no sample); pooled within-class variance per feature
  std::vector<double> g(D), cm(K * D), cn(K), var(D);
  for (size_t i = 0; i < n; i++) { cn[S.y[i]]++; for (size_t j = 0; j < D; j++) g[j] += S.x[i * D + j] / n, cm[S.y[i] * D + j] += S.x[i * D + j]; }
  for (int k = 0; k < K; k++) for (size_t j = 0; j < D; j++) cm[k * D + j] = cn[k] ? cm[k * D + j] / cn[k] : g[j];
  for (size_t i = 0; i < n; i++) for (size_t j = 0; j < D; j++) { double e = S.x[i * D + j] - cm[S.y[i] * D + j]; var[j] += e * e / n; }
  m.var.resize(D);
  for (size_t j = 0; j < D; j++) m.var[j] = var[j] + 1e-4;
  std::vector<double> m0(K * D);
  Model base;
  bool fromBase = !t.base.empty() && loadModel(t.base, base) && base.K == K && base.D == (int)D;
  for (size_t i = 0; i < m0.size(); i++) m0[i] = fromBase ? base.mean[i] : .5; // from the base model, or mid-grey
  m.mean.resize(m0.size());
  auto at = [&](double e) { // prototypes after e epochs: half way to the targets each epoch
    for (size_t i = 0; i < m0.size(); i++) m.mean[i] = cm[i] + (m0[i] - cm[i]) * pow(.5, e);
  };
  auto loss = [&]() { // log(1 + mean squared distance of the validation samples to their class prototype, in variances)
    double L = 0;
    for (size_t i = 0; i < V.y.size(); i++)
      for (size_t j = 0; j < D; j++) { double e = V.x[i * D + j] - m.mean[V.y[i] * D + j]; L += e * e / m.var[j] / D; }
    return (float)log1p(L / V.y.size());
  };
  int E = std::max(1, (int)c.g("epochs", 10)), ipe = std::max<int>(1, (tr.size() + 7) / 8), pat = c.g("patience"), best = 0;
  float minEpoch = c.g("minimumEpoch");
  std::vector<std::pair<float, int>> hist;
  for (int e = 1; e <= E && !r.stop; e++) {
    at(e);
    float l = loss();
    hist.push_back({l, e});
    if (!best || (l < m.minLoss && e >= minEpoch)) best = e, m.minLoss = l;
    m.lossE.push_back(e); m.lossL.push_back(l);
    r.post(t.type == 20 ? J({{"TRAINNING_STAT", "RUN_TSNE"}, {"tsneInfoType", "ITERATION"}, {"iteration", N(e)}, {"totalIteration", N(E)}})
                        : J({{"TRAINNING_STAT", "RUN"}, {"iteration", N(e * ipe)}, {"totalIteration", N(E * ipe)}, {"currentEpoch", N(e)}}));
    Msg v; v.minLoss = m.minLoss; v.minIt = best * ipe; v.recentLoss = l; v.recentIt = e * ipe;
    r.post(J({{"TRAINNING_STAT", "CHECKPOINT"}, {"currentEpoch", N(e)}, {"currentIter", N(e * ipe)}, {"currentValiLoss", F(l)}, {"minValiLoss", F(m.minLoss)},
              {"minEpoch", N(best)}, {"minTrainIter", N(best * ipe)}, {"isLearningRateDecay", "false"}}), 2, v);
    m.endEpoch = e;
    if (pat > 0 && e - best >= pat) break;
  }
  if (hist.empty()) { r.post(J({{"TRAINNING_STAT", "END"}})); return OK; } // stopped before the first epoch
  // save the best epochs from minimumEpoch on (numModelSelection of them), best first
  auto late = std::remove_if(hist.begin(), hist.end(), [&](auto& x) { return x.second < minEpoch; });
  if (late != hist.begin()) hist.erase(late, hist.end());
  std::sort(hist.begin(), hist.end());
  hist.resize(std::min<size_t>(hist.size(), std::max(1, (int)c.g("numModelSelection", 1))));
  if (t.type == 20) { // 2-D feature map: the two main axes of the centred features (power iteration with deflation)
    std::vector<std::vector<double>> ax;
    for (int a = 0; a < 2; a++) {
      std::vector<double> v(D), w(D);
      for (size_t j = 0; j < D; j++) v[j] = 1 + j % (a + 2);
      for (int it = 0; it < 50; it++) {
        std::fill(w.begin(), w.end(), 0);
        for (size_t i = 0; i < n; i++) {
          double d = 0;
          for (size_t j = 0; j < D; j++) d += (S.x[i * D + j] - g[j]) * v[j];
          for (size_t j = 0; j < D; j++) w[j] += d * (S.x[i * D + j] - g[j]);
        }
        for (auto& b : ax) { double d = 0; for (size_t j = 0; j < D; j++) d += w[j] * b[j]; for (size_t j = 0; j < D; j++) w[j] -= d * b[j]; }
        double nn = 0;
        for (double x : w) nn += x * x;
        if (nn < 1e-20) break;
        for (size_t j = 0; j < D; j++) v[j] = w[j] / sqrt(nn);
      }
      ax.push_back(v);
    }
    std::vector<float> p;
    for (size_t i = 0; i < n; i++)
      for (auto& b : ax) { double d = 0; for (size_t j = 0; j < D; j++) d += (S.x[i * D + j] - g[j]) * b[j]; p.push_back(d); }
    for (size_t a = 0; a < 2; a++) { // each axis scaled to [0, 1], the range the map view draws
      float lo = 1e30f, hi = -1e30f;
      for (size_t i = a; i < p.size(); i += 2) lo = std::min(lo, p[i]), hi = std::max(hi, p[i]);
      for (size_t i = a; i < p.size(); i += 2) p[i] = hi > lo ? (p[i] - lo) / (hi - lo) : .5f;
    }
    r.res.out = p;
  }
  std::string dir = t.save;
  bool file = dir.size() > 4 && dir.compare(dir.size() - 4, 4, ".net") == 0;
  if (!dir.empty() && !file) { std::error_code ec; fs::create_directories(dir, ec); }
  char day[32]; time_t now = time(0); strftime(day, sizeof day, "%Y%m%d_%H%M%S", localtime(&now)); // one training's files apart from another's
  for (size_t i = 0; i < hist.size() && !dir.empty(); i++) {
    int e = hist[i].second;
    at(e);
    m.bestEpoch = e; m.minLoss = hist[i].first; m.saved = stamp(); m.elapsed = since(t0, true);
    if (ocs) { // z-score threshold: the largest cell z of the normal images
      float z = 0;
      for (auto* X : {&S, &V})
        for (size_t s = 0; s < X->y.size(); s++)
          for (int q = 0; q < G * G; q++) {
            float zz = 0;
            for (size_t j = 3 * q; j < D; j += 3 * G * G) for (int k = 0; k < 3; k++) zz += fabsf(X->x[s * D + j + k] - m.mean[j + k]) / sqrtf(m.var[j + k]) / (D / (G * G));
            z = std::max(z, zz);
          }
      m.thr = {std::max(z * 1.2f, 1.f)};
    }
    std::string path = file ? (i ? dir.substr(0, dir.size() - 4) + "_" + N(i) + ".net" : dir) : (fs::path(dir) / ("model_" + std::string(day) + "_e" + N(e) + ".net")).string(); // the platform's separator, as the callers join it
    if (!saveModel(m, path)) return fail(r, "cannot write model " + path);
    r.res.saved.push_back({path, e * ipe, m.minLoss, (float)e});
    Msg v; v.path = U16(path); v.minLoss = m.minLoss; v.minIt = e * ipe;
    r.post(J({{"TRAINNING_STAT", "MODELSAVE"}, {"iteration", N(e * ipe)}, {"minEpoch", N(e)}, {"validationloss", F(m.minLoss)}, {"modelPath", path},
              {"modelSavedTime", m.saved}, {"trainElapsedTime", since(t0)}}), 3, v);
  }
  at(hist[0].second);
  if (t.type == 9) { // label noise: 1 - probability of the given class with the item's own sample left out of its class mean
    std::vector<float> p(K);
    Model lo = m;
    for (size_t i = 0; i < n; i++) {
      int y = S.y[i];
      for (size_t j = 0; j < K * D; j++) lo.mean[j] = j / D != (size_t)y ? cm[j] : cn[y] > 1 ? (cm[j] * cn[y] - S.x[i * D + j % D]) / (cn[y] - 1) : (g[j % D] * n - S.x[i * D + j % D]) / std::max<size_t>(n - 1, 1);
      probs(lo, &S.x[i * D], p.data());
      r.res.out.push_back(1 - p[y]);
    }
  }
  r.model = m;
  r.done = true;
  r.post(J({{"TRAINNING_STAT", "END"}}));
  r.post(J({{"TRAINNING_STAT", "COMPLETED"}}));
  return OK;
}

static std::string stem(const std::string& p) { return fs::path(p).stem().string(); }
static int evaluate(Task& t, Run& r) {
  Model& m = r.model;
  if (!loadModel(t.model, m)) return fail(r, "cannot read model " + t.model, true);
  Opt o; o.pt = &t.pt; o.ut = &t.ut; o.mins = &t.mins; o.andc = &t.andc; o.conf = t.conf;
  if (!t.out.empty()) { std::error_code ec; fs::create_directories(t.out, ec); }
  size_t N0 = t.list.items.size();
  for (size_t i = 0; i < N0 && !r.stop; i++) {
    const Item& it = t.list.items[i];
    Loaded L;
    std::string err = loadItem(it, L), base = t.out.empty() ? "" : t.out + "/" + stem(it.paths[0]);
    if (err.empty() && (int)(m.G ? m.G * m.G * 3 * L.im.size() : 3 * L.im.size()) != m.D) err = "image count of " + it.paths[0] + " does not fit the model";
    if (!err.empty()) return fail(r, err, true);
    Res::Ev e;
    if (t.type == 1) {
      Img heat;
      e = evalCls(m, L, o, t.debug && !base.empty() ? &heat : nullptr);
      if (!heat.empty() && saveImage(base + "_debug.png", heat)) e.dbg = base + "_debug.png";
    } else if (t.type == 2 || t.type == 3) {
      PixOut p;
      if (t.type == 2) e = evalSeg(m, L, o, it.labelJson, p);
      else e = evalDet(m, L, o, &it.gt, t.iouThr); // no boxes: every prediction a false one
      if (t.type == 2 && !base.empty()) {
        Img lab(L.w, L.h, 1);
        lab.px = p.lab;
        if (saveImage(base + "_result.png", lab)) e.img = base + "_result.png";
        if (saveFloatTiff(base + ".pmap", p.prob, L.w, L.h)) e.pmap = base + ".pmap";
        if (saveFloatTiff(base + ".umap", p.unc, L.w, L.h)) e.umap = base + ".umap";
      }
    } else {
      std::vector<float> p = evalOcs(m, L, t.norm.width, t.norm.height);
      ocsScore(p, e.score, e.dist);
      if (!base.empty() && saveFloatTiff(base + ".pmap", p, L.w, L.h)) e.pmap = base + ".pmap";
    }
    r.res.ev.push_back(e);
    r.post(J({{"EVALUATING_STAT", "RUN"}, {"completedNum", N(i + 1)}, {"totalNum", N(N0)}}));
  }
  r.done = true;
  r.post(J({{"EVALUATING_STAT", "COMPLETE"}}));
  return OK;
}
static int runTask(Task& t, Run& r) { return t.type >= 5 ? train(t, r) : evaluate(t, r); }

// ---- trainers used directly (they train on their own thread)
struct Trainer {
  Task t;
  std::unique_ptr<Run> r;
  std::vector<std::vector<float>> maps; // VisualLabeler: per-class probability of the last evaluated image
  int w = 0, h = 0;
};
static Trainer* mkTrainer(int type, int input, Dev* d, Cfg* c, W save, W base) {
  if (!d || !c) return raise(X_NULL, "argument is null"), nullptr;
  Trainer* tr = new Trainer();
  tr->t.type = type; tr->t.cfg = *c; tr->t.save = U8(save); tr->t.base = U8(base); tr->t.input = input;
  return tr;
}
static int start(Trainer* tr, Data* d, Data* v) {
  if (!d) return raise(X_NULL, "train data is null");
  if (!tr || (tr->r && tr->r->busy)) return E_LOGIC;
  tr->t.train = *d;
  tr->t.val = v ? *v : Data();
  tr->r.reset(new Run());
  Run* r = tr->r.get();
  r->busy = true;
  r->th = std::thread([tr, r] { r->st = runTask(tr->t, *r); r->busy = false; });
  return OK;
}
static int wait(Trainer* tr) { if (!tr || !tr->r) return E_LOGIC; if (tr->r->th.joinable()) tr->r->th.join(); return tr->r->st; }
#define TRAPI(N) \
  EX void CSharp_delete_##N(Trainer* t) { delete t; } \
  EX int CSharp_##N##_GetStatus(Trainer* t) { return !t ? E_IN : t->r && !t->r->busy ? t->r->st : OK; } \
  EX int CSharp_##N##_GetDataType(Trainer* t) { return t ? t->t.input : 0; } \
  EX B CSharp_##N##_isTraining(Trainer* t) { return t && t->r && t->r->busy; } \
  EX int CSharp_##N##_WaitTrain(Trainer* t) { return wait(t); } \
  EX void* CSharp_##N##_GetTrainMessage(Trainer* t) { /* waits for the next message while training, as the callers expect */ \
    while (t && t->r && t->r->busy && t->r->empty()) std::this_thread::sleep_for(std::chrono::milliseconds(5)); \
    return t && t->r ? t->r->pop() : new Msg(); } \
  EX B CSharp_##N##_MessageIsEmpty(Trainer* t) { return !t || !t->r || t->r->empty(); } \
  EX int CSharp_##N##_StopTrain(Trainer* t) { if (!t || !t->r) return E_LOGIC; t->r->stop = true; wait(t); return OK; } \
  EX int CSharp_##N##_Destroy(Trainer* t) { if (t && t->r) t->r->stop = true, wait(t); return OK; } \
  EX void* CSharp_##N##__GetInternal(Trainer* t) { return t; } \
  EX int CSharp_##N##_StartTrain__SWIG_0(Trainer* t, Data* d) { return start(t, d, nullptr); } \
  EX int CSharp_##N##_StartTrain__SWIG_1(Trainer* t, Data* d, Data* v) { return v ? start(t, d, v) : raise(X_NULL, "validation data is null"); } \
  EX int CSharp_##N##_StartTrain(Trainer* t, Data* d) { return start(t, d, nullptr); }
#define TRNEW(N, T) \
  EX void* CSharp_new_##N##__SWIG_0(int i, Dev* d, Cfg* c, W s, W b) { return mkTrainer(T, i, d, c, s, b); } \
  EX void* CSharp_new_##N##__SWIG_1(int i, Dev* d, Cfg* c, W s) { return mkTrainer(T, i, d, c, s, nullptr); }
TRAPI(ClassificationTrainer) TRAPI(DetectionTrainer) TRAPI(OneClassSegmentationTrainer) TRAPI(ClassificationLabelNoiseDetector) TRAPI(VisualLabeler) TRAPI(FeatureVisualizer)
TRNEW(ClassificationTrainer, 5) TRNEW(DetectionTrainer, 7) TRNEW(OneClassSegmentationTrainer, 8) TRNEW(ClassificationLabelNoiseDetector, 9)
static i64 maxImages(int h, int w, int c) { return h > 0 && w > 0 && c > 0 ? std::min<i64>((8LL << 30) / ((i64)h * w * c * 4), 1000000) : 0; }
EX i64 CSharp_ClassificationTrainer_GetMaxImageCount(int h, int w, int c) { return maxImages(h, w, c); }
EX i64 CSharp_ClassificationLabelNoiseDetector_GetMaxImageCount(int h, int w, int c) { return maxImages(h, w, c); }
static int results(Trainer* t, FArr* out) {
  if (!out) return raise(X_NULL, "FloatArray is null");
  if (!t || !t->r || (t->r->busy && t->t.type != 20) || t->r->st != OK) return E_LOGIC; // the map is final once MODELSAVE is posted
  out->v = t->r->res.out;
  return OK;
}
EX int CSharp_ClassificationLabelNoiseDetector_GetResults(Trainer* t, FArr* out) { return results(t, out); }
EX int CSharp_FeatureVisualizer_GetTrainResult(Trainer* t, FArr* out) { return results(t, out); }
EX void* CSharp_new_VisualLabeler__SWIG_0(Dev* d, Cfg* c, W s, W b) { return mkTrainer(5, 1, d, c, s, b); }
EX void* CSharp_new_VisualLabeler__SWIG_1(Dev* d, Cfg* c, W s) { return mkTrainer(5, 1, d, c, s, nullptr); }
EX void* CSharp_new_FeatureVisualizer(Dev* d, Cfg* c, W b, W s) { return mkTrainer(20, 1, d, c, s, b); }
// VisualLabeler: per-pixel class probabilities from the nearest colour among the grid cells of each class prototype.
EX int CSharp_VisualLabeler_Evaluate__SWIG_1(Trainer* t, ImageData* im, ImgArr* out) {
  if (!im) return raise(X_NULL, "ImageData is null");
  Loaded L;
  if (t && !t->r && !t->t.base.empty()) { // not trained here: evaluate with the model at the base path
    Model b;
    if (loadModel(t->t.base, b)) t->r.reset(new Run()), t->r->model = b;
  }
  if (!t || !t->r || t->r->busy || t->r->model.K == 0) return E_LOGIC;
  if (!fromImage(im, nullptr, L)) return E_IN;
  const Model& m = t->r->model;
  int cells = m.G * m.G, K = m.K;
  float var[3] = {0, 0, 0}, x[3];
  for (int c = 0; c < cells; c++) for (int j = 0; j < 3; j++) var[j] += m.var[3 * c + j] / cells;
  t->w = L.w; t->h = L.h;
  t->maps.assign(K, std::vector<float>((size_t)L.w * L.h));
  std::vector<float> d(K);
  for (size_t i = 0; i < (size_t)L.w * L.h; i++) {
    for (int j = 0; j < 3; j++) x[j] = L.im[0].at(i % L.w, i / L.w, j);
    float lo = 1e30f, sum = 0;
    for (int k = 0; k < K; k++) {
      d[k] = 1e30f;
      for (int c = 0; c < cells; c++) {
        const float* q = &m.mean[k * m.D + 3 * c];
        d[k] = std::min(d[k], (x[0] - q[0]) * (x[0] - q[0]) / var[0] + (x[1] - q[1]) * (x[1] - q[1]) / var[1] + (x[2] - q[2]) * (x[2] - q[2]) / var[2]);
      }
      lo = std::min(lo, d[k]);
    }
    for (int k = 0; k < K; k++) sum += d[k] = expf((lo - d[k]) / 2);
    for (int k = 0; k < K; k++) t->maps[k][i] = d[k] / sum;
  }
  if (out) { out->v.resize(K); for (int k = 0; k < K; k++) out->v[k].im = {mapImg(t->maps[k], L.w, L.h)}; }
  return OK;
}
EX int CSharp_VisualLabeler_Evaluate__SWIG_0(Trainer* t, ImageData* im) { return CSharp_VisualLabeler_Evaluate__SWIG_1(t, im, nullptr); }
EX void* CSharp_VisualLabeler_GetContourJson(Trainer* t, int c, double thr) {
  Msg* r = new Msg();
  if (!t || c < 0 || (size_t)c >= t->maps.size()) return r;
  const auto& p = t->maps[c];
  std::vector<u8> on(p.size());
  for (size_t i = 0; i < p.size(); i++) on[i] = p[i] > thr;
  std::string s = "[";
  for (auto& b : blobs(on, t->w, t->h)) {
    float mx = 0;
    for (int q : b.px) mx = std::max(mx, p[q]);
    s += (s.size() > 1 ? "," : "") + shapeJson(c, trace(t->w, b), b, mx, 0);
  }
  r->data = U16(s + "]");
  r->type = 1;
  return r;
}

// ---- evaluators used directly
struct Eval {
  Model m;
  int st = OK, dtype = 1;
  Dev dev;
  u64 h = 0, w = 0, c = 3, batch = 1, multi = 1;
  float temp = 1;
  std::vector<std::string> names;
  std::string contour;
};
static const u64 GPU_MEM = 8ULL << 30;
static u64 freeMem(const Dev& d);
static Eval* mkEval(W path, Dev* d, u64 h = 0, u64 w = 0, u64 c = 0, u64 batch = 1, int dtype = 1, u64 multi = 0, float temp = 1) {
  if (!d) return raise(X_NULL, "DeviceDescriptor is null"), nullptr;
  Eval* e = new Eval();
  e->dev = *d;
  if (!loadModel(U8(path), e->m)) e->st = E_IN, setError("cannot read model " + U8(path));
  const Cfg& k = e->m.cfg;
  bool px = k.p.count("patchSize");
  e->h = h ? h : (u64)k.g(px ? "patchSize" : "networkH"); e->w = w ? w : (u64)k.g(px ? "patchSize" : "networkW");
  e->c = c ? c : (u64)k.g(px ? "imageChannel" : "networkC", 3); e->batch = std::max<u64>(batch, 1); e->dtype = dtype;
  e->multi = multi ? multi : (u64)k.g("multiImgCount", 1); e->temp = temp > 0 ? temp : 1;
  for (int i = 0; i < e->m.classes(); i++) e->names.push_back(k.names.count(i) ? k.names.at(i) : "Class" + std::to_string(i));
  return e;
}
static u64 maxSide(W path, Dev* d) {
  if (!d) return raise(X_NULL, "DeviceDescriptor is null"), 0;
  Model m;
  if (!loadModel(U8(path), m)) return 0;
  double perPixel = 4.0 * 96 * std::max(1., m.cfg.g("modelCapacity") + 1) * std::max(1., m.cfg.g("multiImgCount", 1));
  return (u64)std::min(8192., sqrt(freeMem(*d) * .8 / perPixel)) / 32 * 32;
}
static u64 maxBatch(W path, Dev* d, u64 h, u64 w, u64 c) {
  if (!d) return raise(X_NULL, "DeviceDescriptor is null"), 0;
  Model m;
  if (!loadModel(U8(path), m) || !h || !w || !c) return 0;
  return std::min<u64>(256, freeMem(*d) * 8 / 10 / (h * w * c * 4 * 96));
}
#define EVAPI(N) \
  EX void CSharp_delete_##N(Eval* e) { delete e; } \
  EX int CSharp_##N##_Destroy(Eval* e) { if (!e) return E_IN; e->m = Model(); e->st = E_INIT; return OK; } \
  EX int CSharp_##N##_GetStatus(Eval* e) { return e ? e->st : E_IN; } \
  EX int CSharp_##N##_GetDataType(Eval* e) { return e ? e->dtype : 0; } \
  EX void* CSharp_##N##_GetDeviceDescriptor(Eval* e) { return new Dev(e ? e->dev : Dev()); } \
  EX u64 CSharp_##N##_GetDeviceId(Eval* e) { return e ? e->dev.id : 0; } \
  EX int CSharp_##N##_GetDeviceKind(Eval* e) { return e ? e->dev.kind : 0; } \
  EX u64 CSharp_##N##_GetNetworkH(Eval* e) { return e ? e->h : 0; } \
  EX u64 CSharp_##N##_GetNetworkW(Eval* e) { return e ? e->w : 0; } \
  EX u64 CSharp_##N##_GetNetworkC(Eval* e) { return e ? e->c : 0; } \
  EX u64 CSharp_##N##_GetMultiImageCount(Eval* e) { return e ? e->multi : 0; } \
  EX u64 CSharp_##N##_GetBatchSize(Eval* e) { return e ? e->batch : 0; } \
  EX u64 CSharp_##N##_GetClassTotalNum(Eval* e) { return e ? e->names.size() : 0; } \
  EX const char* CSharp_##N##_GetClassLabelName(Eval* e, u64 i) { return e && i < e->names.size() ? e->names[i].c_str() : nullptr; } \
  EX u64 CSharp_##N##_GetMaxNetworkSize(W p, Dev* d) { return maxSide(p, d); } \
  EX u64 CSharp_##N##_GetMaxBatchSize(W p, Dev* d, u64 h, u64 w, u64 c) { return maxBatch(p, d, h, w, c); }
EVAPI(ClassificationEvaluator) EVAPI(SegmentationEvaluator) EVAPI(DetectionEvaluator) EVAPI(OneClassSegmentationEvaluator)
static int ready(Eval* e, const void* im, int type) {
  if (!im) return raise(X_NULL, "ImageData is null");
  if (!e) return E_IN;
  if (e->st != OK) return e->st;
  return e->m.type == type || (type == 1 && e->m.G && e->m.type != 4) ? OK : E_LOGIC;
}

#define CE(n) EX int CSharp_ClassificationEvaluator_##n
#define CEV(n, ...) EX void* CSharp_new_ClassificationEvaluator__SWIG_##n(W p, Dev* d, __VA_ARGS__)
CEV(0, u64 b, B, B, float t) { return mkEval(p, d, 0, 0, 0, b, 1, 0, t); }
CEV(1, u64 b, B, B) { return mkEval(p, d, 0, 0, 0, b); }
CEV(2, u64 b, B) { return mkEval(p, d, 0, 0, 0, b); }
CEV(3, u64 b) { return mkEval(p, d, 0, 0, 0, b); }
EX void* CSharp_new_ClassificationEvaluator__SWIG_4(W p, Dev* d) { return mkEval(p, d); }
CEV(5, u64 h, u64 w, u64 c, u64 b, int t, u64 m, B, B, float tp) { return mkEval(p, d, h, w, c, b, t, m, tp); }
CEV(6, u64 h, u64 w, u64 c, u64 b, int t, u64 m, B, B) { return mkEval(p, d, h, w, c, b, t, m); }
CEV(7, u64 h, u64 w, u64 c, u64 b, int t, u64 m, B) { return mkEval(p, d, h, w, c, b, t, m); }
CEV(8, u64 h, u64 w, u64 c, u64 b, int t, u64 m) { return mkEval(p, d, h, w, c, b, t, m); }
CEV(9, u64 h, u64 w, u64 c, u64 b, int t) { return mkEval(p, d, h, w, c, b, t); }
CEV(10, u64 h, u64 w, u64 c, u64 b) { return mkEval(p, d, h, w, c, b); }
CEV(11, u64 h, u64 w, u64 c) { return mkEval(p, d, h, w, c); }
CEV(12, u64 h, u64 w) { return mkEval(p, d, h, w); }
static int cEval(Eval* e, ImageData* im, i64* cls, FArr* prob, float* unc, ImageData* dbg, FArr* pt, FArr* ut, ImageData* mask) {
  int s = ready(e, im, 1);
  Loaded L;
  if (s != OK) return s;
  if (!fromImage(im, mask, L)) return E_IN;
  if ((int)L.im.size() * e->m.G * e->m.G * 3 != e->m.D) return E_IN;
  Opt o; o.pt = V(pt); o.ut = V(ut); o.temp = e->temp;
  Img heat;
  Res::Ev r = evalCls(e->m, L, o, dbg ? &heat : nullptr);
  *cls = r.cls;
  if (prob) prob->v = r.prob;
  if (unc) *unc = r.unc;
  if (dbg) dbg->im = {heat}, dbg->st = OK;
  return OK;
}
CE(Evaluate__SWIG_0)(Eval* e, ImageData* i, i64* c, FArr* pt, ImageData* m) { return cEval(e, i, c, 0, 0, 0, pt, 0, m); }
CE(Evaluate__SWIG_1)(Eval* e, ImageData* i, i64* c, FArr* pt) { return cEval(e, i, c, 0, 0, 0, pt, 0, 0); }
CE(Evaluate__SWIG_2)(Eval* e, ImageData* i, i64* c) { return cEval(e, i, c, 0, 0, 0, 0, 0, 0); }
CE(Evaluate__SWIG_3)(Eval* e, ImageData* i, i64* c, FArr* p, float* u, FArr* pt, FArr* ut, ImageData* m) { return cEval(e, i, c, p, u, 0, pt, ut, m); }
CE(Evaluate__SWIG_4)(Eval* e, ImageData* i, i64* c, FArr* p, float* u, FArr* pt, FArr* ut) { return cEval(e, i, c, p, u, 0, pt, ut, 0); }
CE(Evaluate__SWIG_5)(Eval* e, ImageData* i, i64* c, FArr* p, float* u, FArr* pt) { return cEval(e, i, c, p, u, 0, pt, 0, 0); }
CE(Evaluate__SWIG_6)(Eval* e, ImageData* i, i64* c, FArr* p, float* u) { return cEval(e, i, c, p, u, 0, 0, 0, 0); }
CE(Evaluate__SWIG_7)(Eval* e, ImageData* i, i64* c, FArr* p, float* u, ImageData* d, FArr* pt, FArr* ut, ImageData* m) { return cEval(e, i, c, p, u, d, pt, ut, m); }
CE(Evaluate__SWIG_8)(Eval* e, ImageData* i, i64* c, FArr* p, float* u, ImageData* d, FArr* pt, FArr* ut) { return cEval(e, i, c, p, u, d, pt, ut, 0); }
CE(Evaluate__SWIG_9)(Eval* e, ImageData* i, i64* c, FArr* p, float* u, ImageData* d, FArr* pt) { return cEval(e, i, c, p, u, d, pt, 0, 0); }
CE(Evaluate__SWIG_10)(Eval* e, ImageData* i, i64* c, FArr* p, float* u, ImageData* d) { return cEval(e, i, c, p, u, d, 0, 0, 0); }
// batches: classes per image, probabilities image after image, one debug map per image
static int cBatch(Eval* e, ImgArr* ims, IArr* cls, FArr* probs, FArr* uncs, ImgArr* dbg, FArr* pt, FArr* ut, ImgArr* masks) {
  if (!ims || !cls) return raise(X_NULL, "argument is null");
  cls->v.clear();
  if (probs) probs->v.clear();
  if (uncs) uncs->v.clear();
  if (dbg) dbg->v.resize(ims->v.size());
  for (size_t i = 0; i < ims->v.size(); i++) {
    i64 c; float u; FArr p;
    int s = cEval(e, &ims->v[i], &c, &p, &u, dbg ? &dbg->v[i] : nullptr, pt, ut, masks && i < masks->v.size() ? &masks->v[i] : nullptr);
    if (s != OK) return s;
    cls->v.push_back(c);
    if (probs) probs->v.insert(probs->v.end(), p.v.begin(), p.v.end());
    if (uncs) uncs->v.push_back(u);
  }
  return OK;
}
CE(EvaluateWithBatch__SWIG_0)(Eval* e, ImgArr* i, IArr* c, FArr* pt, ImgArr* m) { return cBatch(e, i, c, 0, 0, 0, pt, 0, m); }
CE(EvaluateWithBatch__SWIG_1)(Eval* e, ImgArr* i, IArr* c, FArr* pt) { return cBatch(e, i, c, 0, 0, 0, pt, 0, 0); }
CE(EvaluateWithBatch__SWIG_2)(Eval* e, ImgArr* i, IArr* c) { return cBatch(e, i, c, 0, 0, 0, 0, 0, 0); }
CE(EvaluateWithBatch__SWIG_3)(Eval* e, ImgArr* i, IArr* c, FArr* p, FArr* u, FArr* pt, FArr* ut, ImgArr* m) { return cBatch(e, i, c, p, u, 0, pt, ut, m); }
CE(EvaluateWithBatch__SWIG_4)(Eval* e, ImgArr* i, IArr* c, FArr* p, FArr* u, FArr* pt, FArr* ut) { return cBatch(e, i, c, p, u, 0, pt, ut, 0); }
CE(EvaluateWithBatch__SWIG_5)(Eval* e, ImgArr* i, IArr* c, FArr* p, FArr* u, FArr* pt) { return cBatch(e, i, c, p, u, 0, pt, 0, 0); }
CE(EvaluateWithBatch__SWIG_6)(Eval* e, ImgArr* i, IArr* c, FArr* p, FArr* u) { return cBatch(e, i, c, p, u, 0, 0, 0, 0); }
CE(EvaluateWithBatch__SWIG_7)(Eval* e, ImgArr* i, IArr* c, FArr* p, FArr* u, ImgArr* d, FArr* pt, FArr* ut, ImgArr* m) { return cBatch(e, i, c, p, u, d, pt, ut, m); }
CE(EvaluateWithBatch__SWIG_8)(Eval* e, ImgArr* i, IArr* c, FArr* p, FArr* u, ImgArr* d, FArr* pt, FArr* ut) { return cBatch(e, i, c, p, u, d, pt, ut, 0); }
CE(EvaluateWithBatch__SWIG_9)(Eval* e, ImgArr* i, IArr* c, FArr* p, FArr* u, ImgArr* d, FArr* pt) { return cBatch(e, i, c, p, u, d, pt, 0, 0); }
CE(EvaluateWithBatch__SWIG_10)(Eval* e, ImgArr* i, IArr* c, FArr* p, FArr* u, ImgArr* d) { return cBatch(e, i, c, p, u, d, 0, 0, 0); }
// feature maps: the downsized image the prototypes are compared with, image after image (any node name)
CE(EvaluateWithBatch__SWIG_11)(Eval* e, ImgArr* ims, W, FArr* out) {
  if (!ims || !out) return raise(X_NULL, "argument is null");
  out->v.clear();
  for (auto& im : ims->v) {
    Loaded L;
    int s = ready(e, &im, 1);
    if (s != OK) return s;
    if (!fromImage(&im, nullptr, L)) return E_IN;
    std::vector<float> f = thumb(L, e->m.G);
    out->v.insert(out->v.end(), f.begin(), f.end());
  }
  return OK;
}

#define SEV(n, ...) EX void* CSharp_new_SegmentationEvaluator__SWIG_##n(W p, Dev* d, __VA_ARGS__)
SEV(0, B) { return mkEval(p, d); }
EX void* CSharp_new_SegmentationEvaluator__SWIG_1(W p, Dev* d) { return mkEval(p, d); }
SEV(2, u64 h, u64 w, u64 c, int t, u64 m, B) { return mkEval(p, d, h, w, c, 1, t, m); }
SEV(3, u64 h, u64 w, u64 c, int t, u64 m) { return mkEval(p, d, h, w, c, 1, t, m); }
SEV(4, u64 h, u64 w, u64 c, int t) { return mkEval(p, d, h, w, c, 1, t); }
SEV(5, u64 h, u64 w, u64 c) { return mkEval(p, d, h, w, c); }
SEV(6, u64 h, u64 w) { return mkEval(p, d, h, w); }
static int sEval(Eval* e, ImageData* im, ImageData* res, RArr* rects, FArr* pm, FArr* um, SArr* mins, FArr* pt, FArr* ut, ImageData* mask, BArr* andc,
                 W labelJson = nullptr, IArr* idx = nullptr, FArr* ious = nullptr, IArr* cm = nullptr, FArr* ic = nullptr) {
  int s = ready(e, im, 2);
  Loaded L;
  if (s != OK) return s;
  if (!res) return raise(X_NULL, "ImageData is null");
  if (!fromImage(im, mask, L) || 3 * (int)L.im.size() != e->m.D) return E_IN;
  Opt o; o.pt = V(pt); o.ut = V(ut); o.mins = mins ? &mins->v : nullptr; o.andc = andc ? &andc->v : nullptr;
  PixOut p;
  Res::Ev r = evalSeg(e->m, L, o, U8(labelJson), p);
  Img lab(L.w, L.h, 1);
  lab.px = p.lab;
  res->im = {lab}; res->st = OK;
  if (rects) rects->v = r.rects;
  if (pm) pm->v = p.prob;
  if (um) um->v = p.unc;
  if (idx) idx->v = r.iouIdx;
  if (ious) ious->v = r.iou;
  if (cm) cm->v = r.conf;
  if (ic) ic->v = r.iouCls;
  e->contour = r.contour;
  return OK;
}
#define SE(n) EX int CSharp_SegmentationEvaluator_Evaluate__SWIG_##n
SE(0)(Eval* e, ImageData* i, ImageData* r, SArr* s, FArr* pt, ImageData* m, BArr* a) { return sEval(e, i, r, 0, 0, 0, s, pt, 0, m, a); }
SE(1)(Eval* e, ImageData* i, ImageData* r, SArr* s, FArr* pt, ImageData* m) { return sEval(e, i, r, 0, 0, 0, s, pt, 0, m, 0); }
SE(2)(Eval* e, ImageData* i, ImageData* r, SArr* s, FArr* pt) { return sEval(e, i, r, 0, 0, 0, s, pt, 0, 0, 0); }
SE(3)(Eval* e, ImageData* i, ImageData* r, SArr* s) { return sEval(e, i, r, 0, 0, 0, s, 0, 0, 0, 0); }
SE(4)(Eval* e, ImageData* i, ImageData* r) { return sEval(e, i, r, 0, 0, 0, 0, 0, 0, 0, 0); }
SE(5)(Eval* e, ImageData* i, ImageData* r, RArr* x, SArr* s, FArr* pt, ImageData* m, BArr* a) { return sEval(e, i, r, x, 0, 0, s, pt, 0, m, a); }
SE(6)(Eval* e, ImageData* i, ImageData* r, RArr* x, SArr* s, FArr* pt, ImageData* m) { return sEval(e, i, r, x, 0, 0, s, pt, 0, m, 0); }
SE(7)(Eval* e, ImageData* i, ImageData* r, RArr* x, SArr* s, FArr* pt) { return sEval(e, i, r, x, 0, 0, s, pt, 0, 0, 0); }
SE(8)(Eval* e, ImageData* i, ImageData* r, RArr* x, SArr* s) { return sEval(e, i, r, x, 0, 0, s, 0, 0, 0, 0); }
SE(9)(Eval* e, ImageData* i, ImageData* r, RArr* x) { return sEval(e, i, r, x, 0, 0, 0, 0, 0, 0, 0); }
SE(10)(Eval* e, ImageData* i, ImageData* r, RArr* x, FArr* p, FArr* u, SArr* s, FArr* pt, FArr* ut, ImageData* m, BArr* a) { return sEval(e, i, r, x, p, u, s, pt, ut, m, a); }
SE(11)(Eval* e, ImageData* i, ImageData* r, RArr* x, FArr* p, FArr* u, SArr* s, FArr* pt, FArr* ut, ImageData* m) { return sEval(e, i, r, x, p, u, s, pt, ut, m, 0); }
SE(12)(Eval* e, ImageData* i, ImageData* r, RArr* x, FArr* p, FArr* u, SArr* s, FArr* pt, FArr* ut) { return sEval(e, i, r, x, p, u, s, pt, ut, 0, 0); }
SE(13)(Eval* e, ImageData* i, ImageData* r, RArr* x, FArr* p, FArr* u, SArr* s, FArr* pt) { return sEval(e, i, r, x, p, u, s, pt, 0, 0, 0); }
SE(14)(Eval* e, ImageData* i, ImageData* r, RArr* x, FArr* p, FArr* u, SArr* s) { return sEval(e, i, r, x, p, u, s, 0, 0, 0, 0); }
SE(15)(Eval* e, ImageData* i, ImageData* r, RArr* x, FArr* p, FArr* u) { return sEval(e, i, r, x, p, u, 0, 0, 0, 0, 0); }
EX int CSharp_SegmentationEvaluator_EvaluateForConfMat(Eval* e, ImageData* i, W lj, SArr* s, BArr* a, FArr* pt, FArr* ut, ImageData* m, ImageData* r, RArr* x,
                                                        IArr* idx, FArr* iou, IArr* cm, FArr* ic, FArr* p, FArr* u) {
  return sEval(e, i, r, x, p, u, s, pt, ut, m, a, lj, idx, iou, cm, ic);
}
EX void* CSharp_SegmentationEvaluator_GetContourJson(Eval* e) { Msg* m = new Msg(); if (e) m->data = U16(e->contour), m->type = 1; return m; }

#define DEV(n, ...) EX void* CSharp_new_DetectionEvaluator__SWIG_##n(W p, Dev* d, __VA_ARGS__)
DEV(0, u64 b, B) { return mkEval(p, d, 0, 0, 0, b); }
DEV(1, u64 b) { return mkEval(p, d, 0, 0, 0, b); }
EX void* CSharp_new_DetectionEvaluator__SWIG_2(W p, Dev* d) { return mkEval(p, d); }
DEV(3, u64 h, u64 w, u64 c, u64 b, int t, u64 m, B) { return mkEval(p, d, h, w, c, b, t, m); }
DEV(4, u64 h, u64 w, u64 c, u64 b, int t, u64 m) { return mkEval(p, d, h, w, c, b, t, m); }
DEV(5, u64 h, u64 w, u64 c, u64 b, int t) { return mkEval(p, d, h, w, c, b, t); }
DEV(6, u64 h, u64 w, u64 c, u64 b) { return mkEval(p, d, h, w, c, b); }
DEV(7, u64 h, u64 w, u64 c) { return mkEval(p, d, h, w, c); }
DEV(8, u64 h, u64 w) { return mkEval(p, d, h, w); }
// one image (ims == nullptr) or a batch; rects per image in res; the confusion matrix adds up over the batch
static int dEval(Eval* e, ImageData* one, ImgArr* ims, DetArr* gt, DetArr* res, IArr* idx, FArr* ious, IArr* cm, FArr* ic, ImageData* mask1, ImgArr* masks,
                 SArr* mins, FArr* pt, FArr* ut, float iouThr, float conf, BArr* andc) {
  if (!res || (!one && !ims)) return raise(X_NULL, "argument is null");
  size_t n = one ? 1 : ims->v.size();
  res->v.assign(n, {});
  if (idx) idx->v.clear();
  if (ious) ious->v.clear();
  if (cm) cm->v.clear();
  std::vector<float> icSum;
  std::vector<int> icN;
  for (size_t i = 0; i < n; i++) {
    ImageData* im = one ? one : &ims->v[i];
    ImageData* mk = one ? mask1 : masks && i < masks->v.size() ? &masks->v[i] : nullptr;
    int s = ready(e, im, 3);
    Loaded L;
    if (s != OK) return s;
    if (!fromImage(im, mk, L) || 3 * (int)L.im.size() != e->m.D) return E_IN;
    Opt o; o.pt = V(pt); o.ut = V(ut); o.mins = mins ? &mins->v : nullptr; o.andc = andc ? &andc->v : nullptr; o.conf = conf;
    std::vector<DetRect> g;
    if (gt && i < gt->v.size()) g = gt->v[i];
    Res::Ev r = evalDet(e->m, L, o, gt ? &g : nullptr, iouThr);
    res->v[i] = r.det;
    if (idx) idx->v.insert(idx->v.end(), r.iouIdx.begin(), r.iouIdx.end());
    if (ious) ious->v.insert(ious->v.end(), r.iou.begin(), r.iou.end());
    if (cm) { cm->v.resize(r.conf.size()); for (size_t k = 0; k < r.conf.size(); k++) cm->v[k] += r.conf[k]; }
    icSum.resize(r.iouCls.size()); icN.resize(r.iouCls.size());
    for (size_t k = 0; k < r.iouCls.size(); k++) if (r.iouCls[k] > 0) icSum[k] += r.iouCls[k], icN[k]++;
  }
  if (ic) { ic->v.assign(icSum.size(), 0); for (size_t k = 0; k < icSum.size(); k++) if (icN[k]) ic->v[k] = icSum[k] / icN[k]; }
  return OK;
}
#define DE(n) EX int CSharp_DetectionEvaluator_##n
DE(Evaluate__SWIG_0)(Eval* e, ImageData* i, DetArr* r, ImageData* m, SArr* s, FArr* pt, FArr* ut, BArr* a) { return dEval(e, i, 0, 0, r, 0, 0, 0, 0, m, 0, s, pt, ut, .5f, 0, a); }
DE(Evaluate__SWIG_1)(Eval* e, ImageData* i, DetArr* r, ImageData* m, SArr* s, FArr* pt, FArr* ut) { return dEval(e, i, 0, 0, r, 0, 0, 0, 0, m, 0, s, pt, ut, .5f, 0, 0); }
DE(Evaluate__SWIG_2)(Eval* e, ImageData* i, DetArr* r, ImageData* m, SArr* s, FArr* pt) { return dEval(e, i, 0, 0, r, 0, 0, 0, 0, m, 0, s, pt, 0, .5f, 0, 0); }
DE(Evaluate__SWIG_3)(Eval* e, ImageData* i, DetArr* r, ImageData* m, SArr* s) { return dEval(e, i, 0, 0, r, 0, 0, 0, 0, m, 0, s, 0, 0, .5f, 0, 0); }
DE(Evaluate__SWIG_4)(Eval* e, ImageData* i, DetArr* r, ImageData* m) { return dEval(e, i, 0, 0, r, 0, 0, 0, 0, m, 0, 0, 0, 0, .5f, 0, 0); }
DE(Evaluate__SWIG_5)(Eval* e, ImageData* i, DetArr* r) { return dEval(e, i, 0, 0, r, 0, 0, 0, 0, 0, 0, 0, 0, 0, .5f, 0, 0); }
DE(EvaluateWithBatch__SWIG_0)(Eval* e, ImgArr* i, DetArr* r, ImgArr* m, SArr* s, FArr* pt, FArr* ut, BArr* a) { return dEval(e, 0, i, 0, r, 0, 0, 0, 0, 0, m, s, pt, ut, .5f, 0, a); }
DE(EvaluateWithBatch__SWIG_1)(Eval* e, ImgArr* i, DetArr* r, ImgArr* m, SArr* s, FArr* pt, FArr* ut) { return dEval(e, 0, i, 0, r, 0, 0, 0, 0, 0, m, s, pt, ut, .5f, 0, 0); }
DE(EvaluateWithBatch__SWIG_2)(Eval* e, ImgArr* i, DetArr* r, ImgArr* m, SArr* s, FArr* pt) { return dEval(e, 0, i, 0, r, 0, 0, 0, 0, 0, m, s, pt, 0, .5f, 0, 0); }
DE(EvaluateWithBatch__SWIG_3)(Eval* e, ImgArr* i, DetArr* r, ImgArr* m, SArr* s) { return dEval(e, 0, i, 0, r, 0, 0, 0, 0, 0, m, s, 0, 0, .5f, 0, 0); }
DE(EvaluateWithBatch__SWIG_4)(Eval* e, ImgArr* i, DetArr* r, ImgArr* m) { return dEval(e, 0, i, 0, r, 0, 0, 0, 0, 0, m, 0, 0, 0, .5f, 0, 0); }
DE(EvaluateWithBatch__SWIG_5)(Eval* e, ImgArr* i, DetArr* r) { return dEval(e, 0, i, 0, r, 0, 0, 0, 0, 0, 0, 0, 0, 0, .5f, 0, 0); }
#define CMA DetArr *g, DetArr *r, IArr *x, FArr *o, IArr *c, FArr *ic
#define CMP g, r, x, o, c, ic
DE(EvaluateForConfMat__SWIG_0)(Eval* e, ImageData* i, CMA, ImageData* m, SArr* s, FArr* pt, FArr* ut, float it, float cf, BArr* a) { return dEval(e, i, 0, CMP, m, 0, s, pt, ut, it, cf, a); }
DE(EvaluateForConfMat__SWIG_1)(Eval* e, ImageData* i, CMA, ImageData* m, SArr* s, FArr* pt, FArr* ut, float it, float cf) { return dEval(e, i, 0, CMP, m, 0, s, pt, ut, it, cf, 0); }
DE(EvaluateForConfMat__SWIG_2)(Eval* e, ImageData* i, CMA, ImageData* m, SArr* s, FArr* pt, FArr* ut, float it) { return dEval(e, i, 0, CMP, m, 0, s, pt, ut, it, 0, 0); }
DE(EvaluateForConfMat__SWIG_3)(Eval* e, ImageData* i, CMA, ImageData* m, SArr* s, FArr* pt, FArr* ut) { return dEval(e, i, 0, CMP, m, 0, s, pt, ut, .5f, 0, 0); }
DE(EvaluateForConfMat__SWIG_4)(Eval* e, ImageData* i, CMA, ImageData* m, SArr* s, FArr* pt) { return dEval(e, i, 0, CMP, m, 0, s, pt, 0, .5f, 0, 0); }
DE(EvaluateForConfMat__SWIG_5)(Eval* e, ImageData* i, CMA, ImageData* m, SArr* s) { return dEval(e, i, 0, CMP, m, 0, s, 0, 0, .5f, 0, 0); }
DE(EvaluateForConfMat__SWIG_6)(Eval* e, ImageData* i, CMA, ImageData* m) { return dEval(e, i, 0, CMP, m, 0, 0, 0, 0, .5f, 0, 0); }
DE(EvaluateForConfMat__SWIG_7)(Eval* e, ImageData* i, CMA) { return dEval(e, i, 0, CMP, 0, 0, 0, 0, 0, .5f, 0, 0); }
DE(EvaluateForConfMatWithBatch__SWIG_0)(Eval* e, ImgArr* i, CMA, ImgArr* m, SArr* s, FArr* pt, FArr* ut, float it, float cf, BArr* a) { return dEval(e, 0, i, CMP, 0, m, s, pt, ut, it, cf, a); }
DE(EvaluateForConfMatWithBatch__SWIG_1)(Eval* e, ImgArr* i, CMA, ImgArr* m, SArr* s, FArr* pt, FArr* ut, float it, float cf) { return dEval(e, 0, i, CMP, 0, m, s, pt, ut, it, cf, 0); }
DE(EvaluateForConfMatWithBatch__SWIG_2)(Eval* e, ImgArr* i, CMA, ImgArr* m, SArr* s, FArr* pt, FArr* ut, float it) { return dEval(e, 0, i, CMP, 0, m, s, pt, ut, it, 0, 0); }
DE(EvaluateForConfMatWithBatch__SWIG_3)(Eval* e, ImgArr* i, CMA, ImgArr* m, SArr* s, FArr* pt, FArr* ut) { return dEval(e, 0, i, CMP, 0, m, s, pt, ut, .5f, 0, 0); }
DE(EvaluateForConfMatWithBatch__SWIG_4)(Eval* e, ImgArr* i, CMA, ImgArr* m, SArr* s, FArr* pt) { return dEval(e, 0, i, CMP, 0, m, s, pt, 0, .5f, 0, 0); }
DE(EvaluateForConfMatWithBatch__SWIG_5)(Eval* e, ImgArr* i, CMA, ImgArr* m, SArr* s) { return dEval(e, 0, i, CMP, 0, m, s, 0, 0, .5f, 0, 0); }
DE(EvaluateForConfMatWithBatch__SWIG_6)(Eval* e, ImgArr* i, CMA, ImgArr* m) { return dEval(e, 0, i, CMP, 0, m, 0, 0, 0, .5f, 0, 0); }
DE(EvaluateForConfMatWithBatch__SWIG_7)(Eval* e, ImgArr* i, CMA) { return dEval(e, 0, i, CMP, 0, 0, 0, 0, 0, .5f, 0, 0); }

EX void* CSharp_new_OneClassSegmentationEvaluator__SWIG_0(W p, Dev* d, B) { return mkEval(p, d); }
EX void* CSharp_new_OneClassSegmentationEvaluator__SWIG_1(W p, Dev* d) { return mkEval(p, d); }
static int oEval(Eval* e, ImageData* im, Size* norm, FArr* pm, float* score, FArr* dist, ImageData* mask) {
  int s = ready(e, im, 4);
  Loaded L;
  if (s != OK) return s;
  if (!norm || !pm) return raise(X_NULL, "argument is null");
  if (!fromImage(im, mask, L) || (int)L.im.size() * e->m.G * e->m.G * 3 != e->m.D) return E_IN;
  pm->v = evalOcs(e->m, L, norm->width, norm->height);
  std::vector<float> d;
  ocsScore(pm->v, *score, d);
  if (dist) dist->v = d;
  return OK;
}
#define OE(n) EX int CSharp_OneClassSegmentationEvaluator_Evaluate__SWIG_##n
OE(0)(Eval* e, ImageData* i, Size* n, FArr* p, float* s, FArr* d, ImageData* m) { return oEval(e, i, n, p, s, d, m); }
OE(1)(Eval* e, ImageData* i, Size* n, FArr* p, float* s, FArr* d) { return oEval(e, i, n, p, s, d, 0); }
OE(2)(Eval* e, ImageData* i, Size* n, FArr* p, float* s, ImageData* m) { return oEval(e, i, n, p, s, 0, m); }
OE(3)(Eval* e, ImageData* i, Size* n, FArr* p, float* s) { return oEval(e, i, n, p, s, 0, 0); }

// ---- jobs and the job manager: registered jobs wait in order and run one at a time on the stand-in GPU
enum { JS_NONE, JS_UNREGISTERED, JS_WAITED, JS_ACTIVE, JS_COMPLETED, JS_PAUSED, JS_ABORTED, JS_STOPPED };
struct JobImpl { i64 id = 0; std::atomic<int> state{JS_UNREGISTERED}; Task t; Run r; };
struct JobH { std::shared_ptr<JobImpl> j; };
struct Mgr {
  std::mutex mu;
  std::condition_variable cv;
  std::vector<std::shared_ptr<JobImpl>> jobs;
  std::deque<i64> waited;
  std::vector<Dev> targets{Dev{0, 2}};
  std::deque<std::string> sched;
  i64 next = 0;
  bool worker = false;
};
static Mgr& M() { static Mgr* m = new Mgr(); return *m; } // never destroyed: its worker thread lives until the process ends
static const char* SN_[] = {"NONE", "UNREGISTERED", "WAITED", "ACTIVE", "COMPLETED", "PAUSED", "ABORTED", "STOPPED"};
static void setState(JobImpl* j, int s) { j->state = s; M().sched.push_back(J({{"jobID", N(j->id)}, {"jobState", SN_[s]}})); } // under M().mu
static std::shared_ptr<JobImpl> find(i64 id) { for (auto& j : M().jobs) if (j->id == id) return j; return nullptr; }
static bool finished(int s) { return s == JS_COMPLETED || s == JS_ABORTED || s == JS_STOPPED; }
static void work() {
  for (;;) {
    std::shared_ptr<JobImpl> j;
    {
      std::unique_lock<std::mutex> l(M().mu);
      M().cv.wait(l, [] { return !M().waited.empty(); });
      j = find(M().waited.front());
      M().waited.pop_front();
      if (!j) continue;
      setState(j.get(), JS_ACTIVE);
    }
    int st = runTask(j->t, j->r);
    std::lock_guard<std::mutex> l(M().mu);
    setState(j.get(), j->r.stop ? JS_STOPPED : st == OK ? JS_COMPLETED : JS_ABORTED);
  }
}
static void* mkJob(Task t) {
  JobH* h = new JobH{std::make_shared<JobImpl>()};
  std::lock_guard<std::mutex> l(M().mu);
  h->j->id = ++M().next;
  h->j->t = std::move(t);
  return h;
}
static void* trainJob(int type, Cfg* c, W save, W base, Data* tr, Data* va, int input) {
  if (!c || !tr) return raise(X_NULL, "argument is null"), nullptr;
  Task t; t.type = type; t.cfg = *c; t.save = U8(save); t.base = U8(base); t.train = *tr; t.input = input;
  if (va) t.val = *va;
  return mkJob(t);
}
static void* evalJob(int type, Data* l, W model, W out, SArr* mins, BArr* andc, FArr* pt, FArr* ut, float iouThr = .5f, float conf = 0, bool dbg = false, Size* norm = nullptr) {
  if (!l) return raise(X_NULL, "EvalList is null"), nullptr;
  Task t; t.type = type; t.list = *l; t.model = U8(model); t.out = U8(out); t.iouThr = iouThr; t.conf = conf; t.debug = dbg;
  if (mins) t.mins = mins->v;
  if (andc) t.andc = andc->v;
  if (pt) t.pt = pt->v;
  if (ut) t.ut = ut->v;
  if (norm) t.norm = *norm;
  return mkJob(t);
}
EX void* CSharp_new_Job__SWIG_0() { return new JobH(); }
EX void* CSharp_new_Job__SWIG_1(JobH* s) { return s ? new JobH(*s) : (raise(X_NULL, "Job is null"), nullptr); }
EX void CSharp_delete_Job(JobH* h) { delete h; }
EX i64 CSharp_Job_GetJobID(JobH* h) { return h && h->j ? h->j->id : -1; }
EX int CSharp_Job_GetJobType(JobH* h) { return h && h->j ? h->j->t.type : 0; }
EX int CSharp_Job_GetJobState(JobH* h) { return h && h->j ? h->j->state.load() : JS_NONE; }
EX B CSharp_Job_isEmpty(JobH* h) { return !h || !h->j; }
EX void* CSharp_Job_GetAbortMessage(JobH* h) {
  Msg* m = new Msg();
  if (h && h->j && h->j->state == JS_ABORTED) m->data = U16(h->j->r.err), m->type = 4;
  return m;
}
#define JM(n) EX void* CSharp_Job_Make_##n
JM(ClassificationTrainJob__SWIG_0)(Cfg* c, W s, W b, Data* t, Data* v, int i) { return trainJob(5, c, s, b, t, v, i); }
JM(ClassificationTrainJob__SWIG_1)(Cfg* c, W s, W b, Data* t, Data* v) { return trainJob(5, c, s, b, t, v, 1); }
JM(SegmentationTrainJob__SWIG_0)(Cfg* c, W s, W b, Data* t, Data* v, int i) { return trainJob(6, c, s, b, t, v, i); }
JM(SegmentationTrainJob__SWIG_1)(Cfg* c, W s, W b, Data* t, Data* v) { return trainJob(6, c, s, b, t, v, 1); }
JM(DetectionTrainJob__SWIG_0)(Cfg* c, W s, W b, Data* t, Data* v, int i) { return trainJob(7, c, s, b, t, v, i); }
JM(DetectionTrainJob__SWIG_1)(Cfg* c, W s, W b, Data* t, Data* v) { return trainJob(7, c, s, b, t, v, 1); }
JM(OneClassSegmentationTrainJob)(Cfg* c, W s, Data* t, Data* v) { return trainJob(8, c, s, nullptr, t, v, 1); }
JM(ClassificationLabelNoiseDetectionTrainJob__SWIG_0)(Cfg* c, W s, W b, Data* t, int i) { return trainJob(9, c, s, b, t, nullptr, i); }
JM(ClassificationLabelNoiseDetectionTrainJob__SWIG_1)(Cfg* c, W s, W b, Data* t) { return trainJob(9, c, s, b, t, nullptr, 1); }
#define LMO Data *l, W m, W o, u64, u64
JM(ClassificationEvaluationJob__SWIG_0)(LMO, B d, u64, FArr* pt, FArr* ut, int) { return evalJob(1, l, m, o, 0, 0, pt, ut, .5f, 0, d); }
JM(ClassificationEvaluationJob__SWIG_1)(LMO, B d, u64, FArr* pt, FArr* ut) { return evalJob(1, l, m, o, 0, 0, pt, ut, .5f, 0, d); }
JM(ClassificationEvaluationJob__SWIG_2)(LMO, B d, u64, FArr* pt) { return evalJob(1, l, m, o, 0, 0, pt, 0, .5f, 0, d); }
JM(ClassificationEvaluationJob__SWIG_3)(LMO, B d, u64) { return evalJob(1, l, m, o, 0, 0, 0, 0, .5f, 0, d); }
JM(ClassificationEvaluationJob__SWIG_4)(LMO, B d) { return evalJob(1, l, m, o, 0, 0, 0, 0, .5f, 0, d); }
JM(ClassificationEvaluationJob__SWIG_5)(LMO) { return evalJob(1, l, m, o, 0, 0, 0, 0); }
JM(SegmentationEvaluationJob__SWIG_0)(LMO, u64, SArr* s, BArr* a, FArr* pt, FArr* ut, int) { return evalJob(2, l, m, o, s, a, pt, ut); }
JM(SegmentationEvaluationJob__SWIG_1)(LMO, u64, SArr* s, BArr* a, FArr* pt, FArr* ut) { return evalJob(2, l, m, o, s, a, pt, ut); }
JM(SegmentationEvaluationJob__SWIG_2)(LMO, u64, SArr* s, BArr* a, FArr* pt) { return evalJob(2, l, m, o, s, a, pt, 0); }
JM(SegmentationEvaluationJob__SWIG_3)(LMO, u64, SArr* s, BArr* a) { return evalJob(2, l, m, o, s, a, 0, 0); }
JM(SegmentationEvaluationJob__SWIG_4)(LMO, u64, SArr* s) { return evalJob(2, l, m, o, s, 0, 0, 0); }
JM(SegmentationEvaluationJob__SWIG_5)(LMO, u64) { return evalJob(2, l, m, o, 0, 0, 0, 0); }
JM(SegmentationEvaluationJob__SWIG_6)(LMO) { return evalJob(2, l, m, o, 0, 0, 0, 0); }
#define LM Data *l, W m, u64, u64
JM(DetectionEvaluationJob__SWIG_0)(LM, u64, SArr* s, BArr* a, FArr* pt, FArr* ut, float it, float cf, int) { return evalJob(3, l, m, 0, s, a, pt, ut, it, cf); }
JM(DetectionEvaluationJob__SWIG_1)(LM, u64, SArr* s, BArr* a, FArr* pt, FArr* ut, float it, float cf) { return evalJob(3, l, m, 0, s, a, pt, ut, it, cf); }
JM(DetectionEvaluationJob__SWIG_2)(LM, u64, SArr* s, BArr* a, FArr* pt, FArr* ut, float it) { return evalJob(3, l, m, 0, s, a, pt, ut, it); }
JM(DetectionEvaluationJob__SWIG_3)(LM, u64, SArr* s, BArr* a, FArr* pt, FArr* ut) { return evalJob(3, l, m, 0, s, a, pt, ut); }
JM(DetectionEvaluationJob__SWIG_4)(LM, u64, SArr* s, BArr* a, FArr* pt) { return evalJob(3, l, m, 0, s, a, pt, 0); }
JM(DetectionEvaluationJob__SWIG_5)(LM, u64, SArr* s, BArr* a) { return evalJob(3, l, m, 0, s, a, 0, 0); }
JM(DetectionEvaluationJob__SWIG_6)(LM, u64, SArr* s) { return evalJob(3, l, m, 0, s, 0, 0, 0); }
JM(DetectionEvaluationJob__SWIG_7)(LM, u64) { return evalJob(3, l, m, 0, 0, 0, 0, 0); }
JM(DetectionEvaluationJob__SWIG_8)(LM) { return evalJob(3, l, m, 0, 0, 0, 0, 0); }
JM(OneClassSegmentationEvalJob)(Data* l, W m, W o, Size* n) { return n ? evalJob(4, l, m, o, 0, 0, 0, 0, .5f, 0, false, n) : (raise(X_NULL, "Size is null"), nullptr); }

EX void CSharp_delete_JobManager(void*) {}
EX int CSharp_JobManager_RegisterJob(JobH* h) {
  if (!h) return raise(X_NULL, "Job is null");
  if (!h->j) return E_IN;
  std::lock_guard<std::mutex> l(M().mu);
  if (h->j->state != JS_UNREGISTERED) return E_LOGIC;
  M().jobs.push_back(h->j);
  M().waited.push_back(h->j->id);
  setState(h->j.get(), JS_WAITED);
  if (!M().worker) M().worker = true, std::thread(work).detach();
  M().cv.notify_one();
  return OK;
}
static int ids(LArr* a, bool (*pick)(int)) {
  if (!a) return raise(X_NULL, "Int64Array is null");
  std::lock_guard<std::mutex> l(M().mu);
  a->v.clear();
  for (auto& j : M().jobs) if (pick(j->state)) a->v.push_back(j->id);
  return OK;
}
static i64 count(bool (*pick)(int)) { LArr a; ids(&a, pick); return a.v.size(); }
static bool active(int s) { return s == JS_ACTIVE; }
EX int CSharp_JobManager_GetActiveJobs(LArr* a) { return ids(a, active); }
EX int CSharp_JobManager_GetAllCompeletedJobs(LArr* a) { return ids(a, finished); }
EX int CSharp_JobManager_GetWaitedJobsOrder(LArr* a) {
  if (!a) return raise(X_NULL, "Int64Array is null");
  std::lock_guard<std::mutex> l(M().mu);
  a->v.assign(M().waited.begin(), M().waited.end());
  return OK;
}
EX i64 CSharp_JobManager_GetActiveJobsCount() { return count(active); }
EX i64 CSharp_JobManager_GetCompletedJobsCount() { return count(finished); }
EX i64 CSharp_JobManager_GetWaitedJobsCount() { std::lock_guard<std::mutex> l(M().mu); return M().waited.size(); }
EX int CSharp_JobManager_SwapJobsOrder(int a, int b) {
  std::lock_guard<std::mutex> l(M().mu);
  auto& w = M().waited;
  auto i = std::find(w.begin(), w.end(), a), k = std::find(w.begin(), w.end(), b);
  if (i == w.end() || k == w.end()) return E_IN;
  std::iter_swap(i, k);
  return OK;
}
EX void* CSharp_JobManager_GetJobSchedulingMessage() {
  std::lock_guard<std::mutex> l(M().mu);
  Msg* m = new Msg();
  if (!M().sched.empty()) m->data = U16(M().sched.front()), m->type = 1, M().sched.pop_front();
  return m;
}
EX void* CSharp_JobManager_GetJobMessage(int id) {
  std::shared_ptr<JobImpl> j;
  { std::lock_guard<std::mutex> l(M().mu); j = find(id); }
  return j ? j->r.pop() : new Msg();
}
static int stop(const std::shared_ptr<JobImpl>& j) { // under M().mu
  auto& w = M().waited;
  if (j->state == JS_WAITED) { w.erase(std::find(w.begin(), w.end(), j->id)); setState(j.get(), JS_STOPPED); return OK; }
  if (j->state == JS_ACTIVE) { j->r.stop = true; return OK; }
  return E_LOGIC;
}
EX int CSharp_JobManager_StopRequest(int id) {
  std::lock_guard<std::mutex> l(M().mu);
  auto j = find(id);
  return j ? stop(j) : E_IN;
}
EX int CSharp_JobManager_StopAllJobsRequest() {
  std::lock_guard<std::mutex> l(M().mu);
  for (auto& j : M().jobs) stop(j);
  return OK;
}
EX int CSharp_JobManager_UnregisterRequest(int id) {
  std::lock_guard<std::mutex> l(M().mu);
  auto j = find(id);
  if (!j || j->state == JS_ACTIVE) return j ? E_LOGIC : E_IN;
  auto& w = M().waited;
  if (j->state == JS_WAITED) w.erase(std::find(w.begin(), w.end(), j->id)), setState(j.get(), JS_UNREGISTERED);
  M().jobs.erase(std::find(M().jobs.begin(), M().jobs.end(), j));
  return OK;
}
EX int CSharp_JobManager_RemoveFinishedJobs(int id) { // id < 0: all finished jobs
  std::lock_guard<std::mutex> l(M().mu);
  auto& v = M().jobs;
  size_t n = v.size();
  v.erase(std::remove_if(v.begin(), v.end(), [id](auto& j) { return (id < 0 || j->id == id) && finished(j->state); }), v.end());
  return n == v.size() ? E_IN : OK;
}
static int devs(DArr* a, bool free) {
  if (!a) return raise(X_NULL, "DeviceDescriptorArray is null");
  std::lock_guard<std::mutex> l(M().mu);
  bool busy = false;
  for (auto& j : M().jobs) busy |= j->state == JS_ACTIVE;
  a->v.clear();
  if (!free || !busy) a->v = M().targets;
  return OK;
}
EX int CSharp_JobManager_GetFreeDevice(DArr* a) { return devs(a, true); }
EX int CSharp_JobManager_GetTargetDevices(DArr* a) { return devs(a, false); }
EX int CSharp_JobManager_GetRunningDevice(int id, DArr* a) {
  if (!a) return raise(X_NULL, "DeviceDescriptorArray is null");
  std::lock_guard<std::mutex> l(M().mu);
  auto j = find(id);
  a->v.clear();
  if (!j || j->state != JS_ACTIVE) return E_IN;
  a->v = {M().targets[0]};
  return OK;
}
EX int CSharp_JobManager_SetTargetDevices(DArr* a) {
  if (!a) return raise(X_NULL, "DeviceDescriptorArray is null");
  if (a->v.empty()) return E_IN;
  for (auto& d : a->v) if (d.kind != 2 || d.id != 0) return E_IN; // the only device is the stand-in GPU 0
  std::lock_guard<std::mutex> l(M().mu);
  M().targets = {a->v[0]};
  return OK;
}

// ---- job results (readable once the job has finished)
struct JR { std::shared_ptr<JobImpl> j; };
EX void* CSharp_Job_GetReults(JobH* h) { return new JR{h ? h->j : nullptr}; }
EX void* CSharp_new_JobResults__SWIG_0() { return new JR(); }
EX void* CSharp_new_JobResults__SWIG_1(JR* s) { return s ? new JR(*s) : (raise(X_NULL, "JobResults is null"), nullptr); }
EX void CSharp_delete_JobResults(JR* r) { delete r; }
static Res* res(JR* r) { return r && r->j && (finished(r->j->state) || r->j->r.done) ? &r->j->r.res : nullptr; }
EX int CSharp_JobResults_GetJobType(JR* r) { return r && r->j ? r->j->t.type : 0; }
EX i64 CSharp_JobResults_GetJobId(JR* r) { return r && r->j ? r->j->id : -1; }
EX i64 CSharp_JobResults_GetCount(JR* r) { Res* s = res(r); return !s ? 0 : r->j->t.type >= 5 ? s->saved.size() : s->ev.size(); }
EX B CSharp_JobResults_empty(JR* r) { return CSharp_JobResults_GetCount(r) == 0 && (!res(r) || res(r)->out.empty()); }
static Res::Ev* ev(JR* r, i64 i) { Res* s = res(r); return s && i >= 0 && (size_t)i < s->ev.size() ? &s->ev[i] : nullptr; }
EX int CSharp_JobResults_GetTrainResult(JR* r, i64 i, WBuf* path, int* iter, float* loss, float* epoch) {
  if (!path) return raise(X_NULL, "WCharBuff is null");
  Res* s = res(r);
  if (!s || i < 0 || (size_t)i >= s->saved.size()) return E_IN;
  auto& v = s->saved[i];
  path->s = U16(v.path); *iter = v.iter; *loss = v.loss; *epoch = v.epoch;
  return OK;
}
EX int CSharp_JobResults_GetClassificationResult(JR* r, i64 i, i64* cls, FArr* prob, float* unc, WBuf* dbg) {
  if (!prob || !dbg) return raise(X_NULL, "argument is null");
  Res::Ev* e = ev(r, i);
  if (!e) return E_IN;
  *cls = e->cls; prob->v = e->prob; *unc = e->unc; dbg->s = U16(e->dbg);
  return OK;
}
EX int CSharp_JobResults_GetSegmentationResultAndConfMat(JR* r, i64 i, WBuf* img, RArr* rects, WBuf* pm, WBuf* pmRaw, WBuf* um, WBuf* umRaw, IArr* idx, FArr* ious,
                                                          IArr* cm, FArr* ic, Msg* contour) {
  if (!img || !rects || !pm || !um) return raise(X_NULL, "argument is null");
  Res::Ev* e = ev(r, i);
  if (!e) return E_IN;
  img->s = U16(e->img); rects->v = e->rects; pm->s = U16(e->pmap); um->s = U16(e->umap);
  if (pmRaw) pmRaw->s = pm->s;
  if (umRaw) umRaw->s = um->s;
  if (idx) idx->v = e->iouIdx;
  if (ious) ious->v = e->iou;
  if (cm) cm->v = e->conf;
  if (ic) ic->v = e->iouCls;
  if (contour) contour->data = U16(e->contour), contour->type = 1;
  return OK;
}
EX int CSharp_JobResults_GetSegmentationResult(JR* r, i64 i, WBuf* img, RArr* rects, WBuf* pm, WBuf* um) {
  return CSharp_JobResults_GetSegmentationResultAndConfMat(r, i, img, rects, pm, 0, um, 0, 0, 0, 0, 0, 0);
}
EX int CSharp_JobResults_GetDetectionResultAndConfMat(JR* r, i64 i, DetArr* rects, IArr* idx, FArr* ious, IArr* cm, FArr* ic) {
  if (!rects) return raise(X_NULL, "DetRectArrayOfArray is null");
  Res::Ev* e = ev(r, i);
  if (!e) return E_IN;
  rects->v = {e->det};
  if (idx) idx->v = e->iouIdx;
  if (ious) ious->v = e->iou;
  if (cm) cm->v = e->conf;
  if (ic) ic->v = e->iouCls;
  return OK;
}
EX int CSharp_JobResults_GetDetectionResult(JR* r, i64 i, DetArr* rects) { return CSharp_JobResults_GetDetectionResultAndConfMat(r, i, rects, 0, 0, 0, 0); }
EX int CSharp_JobResults_GetOneClassSegResult(JR* r, i64 i, WBuf* pm, float* score, FArr* dist) {
  if (!pm || !dist) return raise(X_NULL, "argument is null");
  Res::Ev* e = ev(r, i);
  if (!e) return E_IN;
  pm->s = U16(e->pmap); *score = e->score; dist->v = e->dist;
  return OK;
}
EX int CSharp_JobResults_GetClassificationLabelNoiseDetectionResult(JR* r, FArr* out) {
  if (!out) return raise(X_NULL, "FloatArray is null");
  Res* s = res(r);
  if (!s || r->j->t.type != 9 || r->j->state != JS_COMPLETED) return E_LOGIC;
  out->v = s->out;
  return OK;
}

// ---- GPU memory and network size
static u64 freeMem(const Dev& d) {
  if (d.kind != 2 || d.id != 0) return 0;
  return GPU_MEM - (CSharp_JobManager_GetActiveJobsCount() ? 2ULL << 30 : 0);
}
EX int CSharp_UnitFunction_GetGpuFreeMemorySize(Dev* d, u64* size) {
  if (!d) return raise(X_NULL, "DeviceDescriptor is null");
  *size = freeMem(*d);
  return *size ? OK : E_IN;
}
// The largest network (multiples of 32, width/height = ratio) whose activations fit in the given GPU memory.
EX int CSharp_UnitFunction_GetMaxNetworkSize(u64 mem, int type, int, int imgCnt, int classes, int cap, float ratio, i64* w, i64* h) {
  if (!mem || ratio <= 0 || type <= 0) return E_IN;
  double perPixel = 4.0 * 96 * (cap + 1) * std::max(1, imgCnt) * (type == 2 || type == 4 || type >= 8 ? 2 : 1) + 4.0 * std::max(classes, 1);
  double px = mem * .8 / perPixel;
  *w = std::max<i64>(32, (i64)std::min(8192., sqrt(px * ratio)) / 32 * 32);
  *h = std::max<i64>(32, (i64)std::min(8192., sqrt(px / ratio)) / 32 * 32);
  return OK;
}
