// jSeaMonsterManager imports this namespace but uses nothing from it; declaring it is enough for
// its using directive to compile.
namespace jCommonCore
{
}
