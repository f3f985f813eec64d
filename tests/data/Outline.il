.assembly extern mscorlib
{
  .ver 4:0:0:0
}
.assembly extern System.Xml as xml
{
}
.assembly Sample
{
}
.module Sample.exe
.mresource public Pictures
{
}
.file Helper.dll
.data Batch = int32(7)
.field public static int32 Counter at Batch
.field public static int32 Limit = int32(10)
.method public static int32 Add(int32 a, int32 b) cil managed
{
  ldarg.0
  ret
}
.namespace Outer.Inner
{
  .class public Shape extends [mscorlib]System.Object implements [mscorlib]System.IDisposable
  {
    .field private int32 size
    .event [mscorlib]System.EventHandler Changed
    {
    }
    .property instance int32 Size()
    {
    }
    .method public static !!T Pick<T>(!!T item) cil managed
    {
      ldarg.0
      ret
    }
    .class nested public Part extends [mscorlib]System.Object
    {
    }
  }
  .class public List<T> extends [mscorlib]System.Object
  {
  }
  .namespace Deep
  {
    .class public interface IThing
    {
    }
  }
}
.closure Adder(int32 x)
{
}
.classunion Choice
{
  .alternative None
  .alternative Some(int32 x)
}
.namespace Outer.Inner
{
  .class public Pair<(class [mscorlib]System.IComparable, class [mscorlib]System.IDisposable) T, U> extends [mscorlib]System.Object
  {
    .field private static int32 total at Batch
  }
  .class public One extends [mscorlib]System.Object { .field public int32 only }
  .closure Later(int32 y)
  {
  }
  .classunion Either
  {
  }
}
.field public static int32 Last