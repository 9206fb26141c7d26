// Stand-in for the native TalmeVo234 engine: image files (BMP own reader/writer, PNG via libpng, JPEG via libjpeg),
// resize/crop, mask drawing from label JSON, blobs and contours, and the UnitFunction image utilities and kmeans2d.
#include "tv.h"
#include <algorithm>
#include <cstdio>
#include <cctype>
#include <csetjmp>
#ifdef TV_PNG
#include <png.h>
#endif
#ifdef TV_JPEG
#include <jpeglib.h>
#endif

static std::vector<u8> readFile(const std::string& p) {
  std::vector<u8> b;
  FILE* f = fopen(p.c_str(), "rb");
  if (!f) return b;
  fseek(f, 0, SEEK_END); long n = ftell(f); fseek(f, 0, SEEK_SET);
  b.resize(n > 0 ? n : 0);
  if (n > 0 && fread(b.data(), 1, n, f) != (size_t)n) b.clear();
  fclose(f);
  return b;
}
static uint32_t le(const u8* p, int n) { uint32_t v = 0; for (int i = n - 1; i >= 0; i--) v = v << 8 | p[i]; return v; }

static bool readBmp(const std::vector<u8>& b, Img& o) {
  if (b.size() < 54) return false;
  uint32_t off = le(&b[10], 4), hs = le(&b[14], 4), bpp = le(&b[28], 2), comp = le(&b[30], 4);
  int w = (int)le(&b[18], 4), h = (int)le(&b[22], 4);
  bool down = h < 0; h = abs(h);
  if (w <= 0 || h == 0 || (bpp != 8 && bpp != 24 && bpp != 32) || (comp != 0 && comp != 3)) return false;
  size_t stride = ((size_t)w * bpp + 31) / 32 * 4;
  if (off + stride * h > b.size()) return false;
  const u8* pal = &b[14 + hs];
  bool gray = bpp == 8;
  for (int i = 0; gray && i < 256 && 14 + hs + 4 * i + 2 < off; i++) gray = pal[4 * i] == pal[4 * i + 1] && pal[4 * i] == pal[4 * i + 2];
  o = Img(w, h, gray ? 1 : bpp == 32 ? 4 : 3);
  for (int y = 0; y < h; y++) {
    const u8* r = &b[off + stride * (down ? y : h - 1 - y)];
    u8* d = &o.px[o.step() * y];
    if (bpp == 8) for (int x = 0; x < w; x++) { const u8* c = pal + 4 * r[x]; if (gray) d[x] = c[0]; else memcpy(d + 3 * x, c, 3); }
    else memcpy(d, r, (size_t)w * bpp / 8);
  }
  return true;
}

static bool writeBmp(const std::string& path, const Img& s) {
  Img m = toDepth(toChannels(s, s.c == 2 ? 1 : s.c), 1);
  int bpp = 8 * m.c; size_t stride = ((size_t)m.w * bpp + 31) / 32 * 4, pal = m.c == 1 ? 1024 : 0, off = 54 + pal;
  std::vector<u8> b(off + stride * m.h);
  auto put = [&](size_t at, uint32_t v, int n) { for (int i = 0; i < n; i++) b[at + i] = v >> (8 * i) & 255; };
  b[0] = 'B'; b[1] = 'M'; put(2, b.size(), 4); put(10, off, 4); put(14, 40, 4); put(18, m.w, 4); put(22, m.h, 4);
  put(26, 1, 2); put(28, bpp, 2); put(34, stride * m.h, 4); put(46, pal ? 256 : 0, 4);
  for (size_t i = 0; i < pal / 4; i++) b[54 + 4 * i] = b[55 + 4 * i] = b[56 + 4 * i] = i;
  for (int y = 0; y < m.h; y++) memcpy(&b[off + stride * (m.h - 1 - y)], &m.px[m.step() * y], m.step());
  FILE* f = fopen(path.c_str(), "wb");
  if (!f) return false;
  bool ok = fwrite(b.data(), 1, b.size(), f) == b.size();
  return fclose(f) == 0 && ok;
}

// 32-bit float grey TIFF (uncompressed, one strip): the probability/uncertainty maps, which OpenCV reads back as CV_32FC1.
// Tags (id, type, value): width, height, 32 bits, no compression, min-is-black, strip at 134, 1 sample, rows, bytes, IEEE float.
bool saveFloatTiff(const std::string& path, const std::vector<float>& v, int w, int h) {
  const uint32_t tag[10][3] = {{256, 4, (uint32_t)w}, {257, 4, (uint32_t)h}, {258, 3, 32}, {259, 3, 1}, {262, 3, 1}, {273, 4, 134}, {277, 3, 1},
                               {278, 4, (uint32_t)h}, {279, 4, (uint32_t)(4 * v.size())}, {339, 3, 3}};
  std::vector<u8> b(134 + 4 * v.size());
  auto put = [&](size_t at, uint32_t x, int n) { for (int i = 0; i < n; i++) b[at + i] = x >> (8 * i) & 255; };
  b[0] = b[1] = 'I'; put(2, 42, 2); put(4, 8, 4); put(8, 10, 2);
  for (int i = 0; i < 10; i++) put(10 + 12 * i, tag[i][0], 2), put(12 + 12 * i, tag[i][1], 2), put(14 + 12 * i, 1, 4), put(18 + 12 * i, tag[i][2], 4);
  for (size_t i = 0; i < v.size(); i++) { uint32_t x; memcpy(&x, &v[i], 4); put(134 + 4 * i, x, 4); }
  FILE* f = fopen(path.c_str(), "wb");
  if (!f) return false;
  bool ok = fwrite(b.data(), 1, b.size(), f) == b.size();
  return fclose(f) == 0 && ok;
}

#ifdef TV_PNG
static bool readPng(const std::string& path, Img& o) {
  FILE* f = fopen(path.c_str(), "rb");
  if (!f) return false;
  png_structp p = png_create_read_struct(PNG_LIBPNG_VER_STRING, 0, 0, 0);
  png_infop in = png_create_info_struct(p);
  std::vector<png_bytep> rows;
  if (setjmp(png_jmpbuf(p))) { png_destroy_read_struct(&p, &in, 0); fclose(f); return false; }
  png_init_io(p, f);
  png_read_info(p, in);
  png_set_expand(p); // palette -> RGB, low-bit gray -> 8 bit, tRNS -> alpha
  png_set_bgr(p);
  if (png_get_bit_depth(p, in) == 16) png_set_swap(p);
  png_read_update_info(p, in);
  int w = png_get_image_width(p, in), h = png_get_image_height(p, in), d = png_get_bit_depth(p, in) / 8;
  o = Img(w, h, png_get_channels(p, in), d);
  for (int y = 0; y < h; y++) rows.push_back(&o.px[o.step() * y]);
  png_read_image(p, rows.data());
  png_destroy_read_struct(&p, &in, 0);
  fclose(f);
  return true;
}
static bool writePng(const std::string& path, const Img& m) {
  FILE* f = fopen(path.c_str(), "wb");
  if (!f) return false;
  png_structp p = png_create_write_struct(PNG_LIBPNG_VER_STRING, 0, 0, 0);
  png_infop in = png_create_info_struct(p);
  if (setjmp(png_jmpbuf(p))) { png_destroy_write_struct(&p, &in); fclose(f); return false; }
  png_init_io(p, f);
  static const int types[] = {0, PNG_COLOR_TYPE_GRAY, PNG_COLOR_TYPE_GRAY_ALPHA, PNG_COLOR_TYPE_RGB, PNG_COLOR_TYPE_RGB_ALPHA};
  png_set_IHDR(p, in, m.w, m.h, 8 * m.d, types[m.c], PNG_INTERLACE_NONE, PNG_COMPRESSION_TYPE_DEFAULT, PNG_FILTER_TYPE_DEFAULT);
  png_write_info(p, in);
  png_set_bgr(p);
  if (m.d == 2) png_set_swap(p);
  for (int y = 0; y < m.h; y++) png_write_row(p, (png_const_bytep)&m.px[m.step() * y]);
  png_write_end(p, 0);
  png_destroy_write_struct(&p, &in);
  return fclose(f) == 0;
}
#endif

#ifdef TV_JPEG
struct JErr { jpeg_error_mgr m; jmp_buf jb; };
static void jexit(j_common_ptr c) { longjmp(((JErr*)c->err)->jb, 1); }
static bool readJpeg(const std::vector<u8>& b, Img& o) {
  jpeg_decompress_struct c; JErr e;
  c.err = jpeg_std_error(&e.m); e.m.error_exit = jexit;
  if (setjmp(e.jb)) { jpeg_destroy_decompress(&c); return false; }
  jpeg_create_decompress(&c);
  jpeg_mem_src(&c, b.data(), b.size());
  jpeg_read_header(&c, TRUE);
  c.out_color_space = c.num_components == 1 ? JCS_GRAYSCALE : JCS_EXT_BGR;
  jpeg_start_decompress(&c);
  o = Img(c.output_width, c.output_height, c.output_components);
  while (c.output_scanline < c.output_height) { JSAMPROW r = &o.px[o.step() * c.output_scanline]; jpeg_read_scanlines(&c, &r, 1); }
  jpeg_finish_decompress(&c);
  jpeg_destroy_decompress(&c);
  return true;
}
static bool writeJpeg(const std::string& path, const Img& s) {
  Img m = toDepth(toChannels(s, s.c <= 2 ? 1 : 3), 1);
  FILE* f = fopen(path.c_str(), "wb");
  if (!f) return false;
  jpeg_compress_struct c; JErr e;
  c.err = jpeg_std_error(&e.m); e.m.error_exit = jexit;
  if (setjmp(e.jb)) { jpeg_destroy_compress(&c); fclose(f); return false; }
  jpeg_create_compress(&c);
  jpeg_stdio_dest(&c, f);
  c.image_width = m.w; c.image_height = m.h; c.input_components = m.c;
  c.in_color_space = m.c == 1 ? JCS_GRAYSCALE : JCS_EXT_BGR;
  jpeg_set_defaults(&c);
  jpeg_set_quality(&c, 95, TRUE);
  jpeg_start_compress(&c, TRUE);
  while (c.next_scanline < c.image_height) { JSAMPROW r = (JSAMPROW)&m.px[m.step() * c.next_scanline]; jpeg_write_scanlines(&c, &r, 1); }
  jpeg_finish_compress(&c);
  jpeg_destroy_compress(&c);
  return fclose(f) == 0;
}
#endif

bool loadImage(const std::string& path, Img& o) {
  std::vector<u8> b = readFile(path);
  if (b.size() < 8) return false;
  if (b[0] == 'B' && b[1] == 'M') return readBmp(b, o);
#ifdef TV_PNG
  if (b[0] == 0x89 && b[1] == 'P') return readPng(path, o);
#endif
#ifdef TV_JPEG
  if (b[0] == 0xFF && b[1] == 0xD8) return readJpeg(b, o);
#endif
  return false;
}

bool saveImage(const std::string& path, const Img& m) {
  if (m.empty()) return false;
  std::string e = path.substr(path.find_last_of('.') == std::string::npos ? path.size() : path.find_last_of('.'));
  for (auto& ch : e) ch = tolower(ch);
#ifdef TV_JPEG
  if (e == ".jpg" || e == ".jpeg") return writeJpeg(path, m);
#endif
#ifdef TV_PNG
  if (e != ".bmp") return writePng(path, m);
#endif
  return writeBmp(path, m);
}

Img toChannels(const Img& s, int c) {
  if (s.c == c) return s;
  Img o(s.w, s.h, c, s.d);
  for (int y = 0; y < s.h; y++)
    for (int x = 0; x < s.w; x++) {
      float g = s.c >= 3 ? 0.114f * s.at(x, y, 0) + 0.587f * s.at(x, y, 1) + 0.299f * s.at(x, y, 2) : s.at(x, y, 0);
      for (int k = 0; k < c; k++) o.set(x, y, k, c == 1 ? g : k < s.c && s.c >= 3 ? s.at(x, y, k) : k == 3 ? 1.f : g);
    }
  return o;
}

Img toDepth(const Img& s, int d) {
  Img o(s.w, s.h, s.c, d);
  for (int y = 0; y < s.h; y++)
    for (int x = 0; x < s.w; x++)
      for (int k = 0; k < s.c; k++) o.set(x, y, k, s.at(x, y, k));
  return o;
}

Img resize(const Img& s, int w, int h) { // bilinear, pixel centres aligned
  Img o(w, h, s.c, s.d);
  for (int y = 0; y < h; y++) {
    float fy = std::min(std::max((y + .5f) * s.h / h - .5f, 0.f), s.h - 1.f);
    int y0 = (int)fy, y1 = std::min(y0 + 1, s.h - 1); float ay = fy - y0;
    for (int x = 0; x < w; x++) {
      float fx = std::min(std::max((x + .5f) * s.w / w - .5f, 0.f), s.w - 1.f);
      int x0 = (int)fx, x1 = std::min(x0 + 1, s.w - 1); float ax = fx - x0;
      for (int k = 0; k < s.c; k++)
        o.set(x, y, k, (s.at(x0, y0, k) * (1 - ax) + s.at(x1, y0, k) * ax) * (1 - ay) + (s.at(x0, y1, k) * (1 - ax) + s.at(x1, y1, k) * ax) * ay);
    }
  }
  return o;
}

Img crop(const Img& s, const Rect& r) {
  Img o((int)r.width, (int)r.height, s.c, s.d);
  for (int y = 0; y < o.h; y++) memcpy(&o.px[o.step() * y], &s.px[s.step() * (r.y + y) + r.x * s.c * s.d], o.step());
  return o;
}

bool hasRoi(const Rect& r) { return r.width > 0 && r.height > 0; }

// ---- label / mask JSON: [{"Class":n,"Shape":"polygon","StrokeThickness":t,"Points":["x,y",...]}, ...] or {"Array":[...]}
struct J {
  char t = 0; double n = 0; std::string s; std::vector<J> a; std::vector<std::pair<std::string, J>> o;
  const J* get(const char* k) const {
    for (auto& e : o) if (strcasecmp(e.first.c_str(), k) == 0) return &e.second;
    return nullptr;
  }
};
static void ws(const char*& p) { while (*p && isspace((u8)*p)) p++; }
static J parse(const char*& p) {
  J j; ws(p);
  if (*p == '{' || *p == '[') {
    char end = *p == '{' ? '}' : ']'; j.t = *p++;
    for (ws(p); *p && *p != end; ws(p)) {
      if (j.t == '{') { J k = parse(p); ws(p); if (*p == ':') p++; j.o.emplace_back(k.s, parse(p)); }
      else j.a.push_back(parse(p));
      ws(p); if (*p == ',') p++;
    }
    if (*p) p++;
  } else if (*p == '"') {
    for (j.t = 's', p++; *p && *p != '"'; p++)
      if (*p == '\\' && p[1]) { p++; j.s += *p == 'n' ? '\n' : *p == 't' ? '\t' : *p == 'u' ? (p += std::min<size_t>(4, strlen(p) - 1), '?') : *p; }
      else j.s += *p;
    if (*p) p++;
  } else {
    char* e; j.t = 'n'; j.n = strtod(p, &e);
    if (e == p) { while (isalpha((u8)*p)) j.s += *p++; j.n = j.s == "true"; } else p = e;
  }
  return j;
}

std::vector<Shape> parseShapes(const std::string& json) {
  std::vector<Shape> r;
  const char* p = json.c_str();
  J root = parse(p);
  const J* arr = root.t == '{' ? root.get("Array") : &root;
  if (!arr) return r;
  for (auto& e : arr->a) {
    Shape s; const J* v;
    if ((v = e.get("Class"))) s.cls = (int)v->n;
    if ((v = e.get("Shape"))) for (char ch : v->s) s.kind += tolower(ch);
    if ((v = e.get("StrokeThickness")) && v->n > 0) s.thick = v->n;
    if ((v = e.get("Points")))
      for (auto& q : v->a) {
        double x = 0, y = 0; const J *qx, *qy;
        if (q.t == 's') sscanf(q.s.c_str(), "%lf%*[,; ]%lf", &x, &y);
        else if (q.t == '[' && q.a.size() >= 2) x = q.a[0].n, y = q.a[1].n;
        else if ((qx = q.get("X")) && (qy = q.get("Y"))) x = qx->n, y = qy->n;
        s.pts.emplace_back(x, y);
      }
    if (!s.pts.empty()) r.push_back(s);
  }
  return r;
}

// Draws shapes into m (w x h, 1 byte per pixel): value cls+1 (byClass) or 255; points are offset by (-ox, -oy).
void drawShapes(std::vector<u8>& m, int w, int h, const std::vector<Shape>& sh, int ox, int oy, bool byClass) {
  for (auto& s : sh) {
    u8 v = byClass ? (u8)std::min(s.cls + 1, 255) : 255;
    double x0 = 1e18, y0 = 1e18, x1 = -1e18, y1 = -1e18;
    for (auto& q : s.pts) x0 = std::min(x0, q.first - ox), y0 = std::min(y0, q.second - oy), x1 = std::max(x1, q.first - ox), y1 = std::max(y1, q.second - oy);
    bool rect = s.kind.rfind("rect", 0) == 0, ell = s.kind.rfind("ellipse", 0) == 0, poly = s.kind.rfind("poly", 0) == 0 && s.pts.size() > 2;
    double t = (rect || ell || poly) ? 0 : s.thick / 2;
    for (int y = std::max(0, (int)floor(y0 - t)); y <= std::min(h - 1, (int)ceil(y1 + t)); y++)
      for (int x = std::max(0, (int)floor(x0 - t)); x <= std::min(w - 1, (int)ceil(x1 + t)); x++) {
        double px = x + .5, py = y + .5; bool in = false;
        if (rect) in = px >= x0 && px <= x1 && py >= y0 && py <= y1;
        else if (ell) { double a = (x1 - x0) / 2, b = (y1 - y0) / 2, dx = (px - x0 - a) / a, dy = (py - y0 - b) / b; in = dx * dx + dy * dy <= 1; }
        else if (poly)
          for (size_t i = 0, j = s.pts.size() - 1; i < s.pts.size(); j = i++) {
            double xi = s.pts[i].first - ox, yi = s.pts[i].second - oy, xj = s.pts[j].first - ox, yj = s.pts[j].second - oy;
            if ((yi > py) != (yj > py) && px < (xj - xi) * (py - yi) / (yj - yi) + xi) in = !in;
          }
        else
          for (size_t i = 0; i < s.pts.size() && !in; i++) { // thick polyline
            auto a = s.pts[i], b = s.pts[std::min(i + 1, s.pts.size() - 1)];
            double ax = a.first - ox, ay = a.second - oy, bx = b.first - ox - ax, by = b.second - oy - ay, l = bx * bx + by * by;
            double u = l > 0 ? std::min(1., std::max(0., ((px - ax) * bx + (py - ay) * by) / l)) : 0, dx = px - ax - u * bx, dy = py - ay - u * by;
            in = dx * dx + dy * dy <= std::max(t * t, .5);
          }
        if (in) m[(size_t)y * w + x] = v;
      }
  }
}

// 8-connected components of the nonzero pixels of on (w x h).
std::vector<Blob> blobs(const std::vector<u8>& on, int w, int h) {
  std::vector<Blob> r;
  std::vector<u8> seen(on.size());
  for (int i = 0; i < w * h; i++) {
    if (!on[i] || seen[i]) continue;
    Blob b{i % w, i / w, i % w, i / w, 0, {i}};
    seen[i] = 1;
    for (size_t k = 0; k < b.px.size(); k++) {
      int p = b.px[k], x = p % w, y = p / w;
      b.x0 = std::min(b.x0, x); b.x1 = std::max(b.x1, x); b.y0 = std::min(b.y0, y); b.y1 = std::max(b.y1, y);
      for (int dy = -1; dy <= 1; dy++)
        for (int dx = -1; dx <= 1; dx++) {
          int nx = x + dx, ny = y + dy, q = ny * w + nx;
          if (nx >= 0 && ny >= 0 && nx < w && ny < h && on[q] == on[i] && !seen[q]) seen[q] = 1, b.px.push_back(q);
        }
    }
    b.n = b.px.size();
    r.push_back(b);
  }
  return r;
}

// Outer boundary of a blob, clockwise (left-hand wall following over the 8 neighbours).
std::vector<std::pair<int, int>> trace(int w, const Blob& b) {
  int bw = b.x1 - b.x0 + 1, bh = b.y1 - b.y0 + 1;
  std::vector<u8> m((size_t)bw * bh);
  for (int p : b.px) m[(p / w - b.y0) * bw + p % w - b.x0] = 1;
  static const int DX[] = {1, 1, 0, -1, -1, -1, 0, 1}, DY[] = {0, 1, 1, 1, 0, -1, -1, -1};
  int sx = 0, sy = 0;
  while (!m[sx]) sx++;
  std::vector<std::pair<int, int>> pts{{sx + b.x0, sy + b.y0}};
  int x = sx, y = sy, d = 0, first = -1;
  for (int steps = 0; steps < 4 * b.n + 8; steps++) {
    int k = 0, nd = 0;
    for (; k < 8; k++) {
      nd = (d + 6 + k) % 8;
      int nx = x + DX[nd], ny = y + DY[nd];
      if (nx >= 0 && ny >= 0 && nx < bw && ny < bh && m[ny * bw + nx]) break;
    }
    if (k == 8 || (x == sx && y == sy && nd == first)) break; // single pixel, or round the boundary once
    if (first < 0) first = nd;
    x += DX[nd]; y += DY[nd]; d = nd;
    if (x != sx || y != sy) pts.emplace_back(x + b.x0, y + b.y0);
  }
  return pts;
}

std::string shapeJson(int cls, const std::vector<std::pair<int, int>>& pts, const Blob& b, float score, float unc) {
  std::string s = "{\"Class\":" + std::to_string(cls) + ",\"Shape\":\"polygon\",\"StrokeThickness\":1,\"Points\":[";
  for (size_t i = 0; i < pts.size(); i++) s += (i ? ",\"" : "\"") + std::to_string(pts[i].first) + "," + std::to_string(pts[i].second) + "\"";
  char t[128];
  snprintf(t, sizeof t, "],\"Width\":%d,\"Height\":%d,\"MaxScore\":%.6g,\"MaxUncertainty\":%.6g}", b.x1 - b.x0 + 1, b.y1 - b.y0 + 1, score, unc);
  return s + t;
}

// ---- UnitFunction image utilities
static int resizeTo(ImageData* s, ImageData* d, u64 w, u64 h) {
  if (!s || !d) return raise(X_NULL, "ImageData is null");
  if (s->im.empty() || s->im[0].empty() || !w || !h) return E_IN;
  std::vector<Img> out;
  for (auto& m : s->im) out.push_back(resize(m, (int)w, (int)h));
  d->im = out; d->roi = Rect(); d->st = OK;
  return OK;
}
EX int CSharp_UnitFunction_ResizeImage__SWIG_0(ImageData* s, ImageData* d) {
  return d && !d->im.empty() ? resizeTo(s, d, d->im[0].w, d->im[0].h) : resizeTo(s, d, 0, 0);
}
EX int CSharp_UnitFunction_ResizeImage__SWIG_1(ImageData* s, ImageData* d, u64 w, u64 h) { return resizeTo(s, d, w, h); }
EX int CSharp_UnitFunction_CropImage(ImageData* s, ImageData* d, Rect* r) {
  if (!s || !d || !r) return raise(X_NULL, "argument is null");
  if (s->im.empty() || !hasRoi(*r) || r->x + r->width > (u64)s->im[0].w || r->y + r->height > (u64)s->im[0].h) return E_IN;
  std::vector<Img> out;
  for (auto& m : s->im) out.push_back(crop(m, *r));
  d->im = out; d->roi = Rect(); d->st = OK;
  return OK;
}

// Histogram of the values in [minVal, maxVal] of each of classN interleaved classes: result[c * ranks + bin].
EX int CSharp_UnitFunction_GetFrequencyDistribution(FArr* in, u64 classN, float mn, float mx, u64 ranks, LArr* out) {
  if (!in || !out) return raise(X_NULL, "array is null");
  if (!classN || !ranks || mx <= mn) return E_IN;
  out->v.assign(classN * ranks, 0);
  for (size_t i = 0; i < in->v.size(); i++) {
    float v = in->v[i];
    if (v < mn || v > mx) continue;
    out->v[(i % classN) * ranks + std::min<u64>(ranks - 1, (u64)((v - mn) / (mx - mn) * ranks))]++;
  }
  return OK;
}
// For rows of totalClassN scores: result[0] = the row whose score of class classN is highest, result[1] = rows won by classN.
EX int CSharp_UnitFunction_GetMaxScore(FArr* in, u64 classN, u64 total, LArr* out) {
  if (!in || !out) return raise(X_NULL, "array is null");
  if (!total || classN >= total || in->v.size() < total) return E_IN;
  i64 best = 0, won = 0;
  for (size_t r = 0; r < in->v.size() / total; r++) {
    const float* row = &in->v[r * total];
    if (row[classN] > in->v[best * total + classN]) best = r;
    won += std::max_element(row, row + total) - row == (long)classN;
  }
  out->v = {best, won};
  return OK;
}

static std::string contours(const std::vector<float>& p, int w, int h, float thr, const Size* mins, bool andCond, std::vector<float>* kept) {
  std::vector<u8> on(p.size());
  for (size_t i = 0; i < p.size(); i++) on[i] = p[i] >= thr;
  std::string s = "{\"Array\":[";
  int n = 0;
  for (auto& b : blobs(on, w, h)) {
    u64 bw = b.x1 - b.x0 + 1, bh = b.y1 - b.y0 + 1;
    if (mins && (andCond ? (bw < mins->width || bh < mins->height) : (bw < mins->width && bh < mins->height))) continue;
    float mx = 0;
    for (int q : b.px) mx = std::max(mx, p[q]), kept ? (*kept)[q] = p[q] : 0;
    s += (n++ ? "," : "") + shapeJson(0, trace(w, b), b, mx, 0);
  }
  return s + "]}";
}
// Contours of the regions of a probability map above threshold (kept when at least minDetectSize), and two guide
// levels at 3/4 and 1/2 of the threshold; resultProbMap keeps the probabilities of the kept regions only.
EX int CSharp_UnitFunction_GetContourWithGuideLines(FArr* src, int w, int h, float thr, Size* mins, B andCond, FArr* res, Msg* c, Msg* g1, Msg* g2) {
  if (!src || !mins || !res || !c || !g1 || !g2) return raise(X_NULL, "argument is null");
  if (w <= 0 || h <= 0 || src->v.size() < (size_t)w * h) return E_IN;
  std::vector<float> p(src->v.begin(), src->v.begin() + (size_t)w * h);
  res->v.assign(p.size(), 0.f);
  c->data = U16(contours(p, w, h, thr, mins, andCond, &res->v));
  g1->data = U16(contours(p, w, h, thr * .75f, nullptr, false, nullptr));
  g2->data = U16(contours(p, w, h, thr * .5f, nullptr, false, nullptr));
  c->type = g1->type = g2->type = 1;
  return OK;
}

// ---- kmeans2d (anchor box clustering)
struct KM { std::vector<std::pair<float, float>> p; };
EX void* CSharp_new_kmeans2d() { return new KM; }
EX void CSharp_delete_kmeans2d(KM* k) { delete k; }
EX u64 CSharp_kmeans2d_GetItemLength(KM* k) { return k ? k->p.size() : 0; }
EX void CSharp_kmeans2d_Push2dItem(KM* k, float x, float y) { if (k) k->p.emplace_back(x, y); }
EX int CSharp_kmeans2d_CalcKmeans__SWIG_0(KM* k, u64 n, FArr* out, int opt) {
  if (!k || !out) return raise(X_NULL, "argument is null");
  if (!n || n > k->p.size()) return E_IN;
  auto pts = k->p;
  std::sort(pts.begin(), pts.end(), [](auto& a, auto& b) { return a.first * a.second < b.first * b.second; });
  std::vector<std::pair<float, float>> c;
  for (u64 i = 0; i < n; i++) c.push_back(pts[(2 * i + 1) * pts.size() / (2 * n)]); // quantiles by area
  for (int it = 0; it < 100; it++) {
    std::vector<double> sx(n), sy(n), cnt(n);
    for (auto& q : pts) {
      u64 best = 0; float bd = 1e30f;
      for (u64 j = 0; j < n; j++) { float dx = q.first - c[j].first, dy = q.second - c[j].second; if (dx * dx + dy * dy < bd) bd = dx * dx + dy * dy, best = j; }
      sx[best] += q.first; sy[best] += q.second; cnt[best]++;
    }
    bool moved = false;
    for (u64 j = 0; j < n; j++)
      if (cnt[j]) { std::pair<float, float> m(sx[j] / cnt[j], sy[j] / cnt[j]); moved |= m != c[j]; c[j] = m; }
    if (!moved) break;
  }
  if (opt) std::sort(c.begin(), c.end(), [](auto& a, auto& b) { return a.first * a.second < b.first * b.second; });
  out->v.assign(2 * n, 0);
  for (u64 j = 0; j < n; j++)
    if (opt == 2) out->v[j] = c[j].first, out->v[j + n] = c[j].second; // DIM_PRIOR: widths, then heights
    else out->v[2 * j] = c[j].first, out->v[2 * j + 1] = c[j].second;
  return OK;
}
EX int CSharp_kmeans2d_CalcKmeans__SWIG_1(KM* k, u64 n, FArr* out) { return CSharp_kmeans2d_CalcKmeans__SWIG_0(k, n, out, 0); }
